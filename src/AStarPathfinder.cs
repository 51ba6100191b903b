using System.Collections.Generic;

/// <summary>
/// Grid walking rules and searches. A step between two cells is allowed inside one room or outside
/// rooms; crossing a room wall is only allowed between the room's entrance and its exit cell.
/// </summary>
public static class AStarPathfinder
{
    public static bool IsCellWalkable(GridCell cell)
    {
        return cell != null && cell.IsOpen && !cell.IsWalkForbidden && cell.IsPropFree;
    }

    public static bool CanStep(GridCell from, GridCell to)
    {
        if (from.OwningRoomId == to.OwningRoomId)
        {
            return true;
        }
        return IsDoorwayStep(from, to) && IsDoorwayStep(to, from);
    }

    private static bool IsDoorwayStep(GridCell roomSide, GridCell otherSide)
    {
        if (!roomSide.IsRoomOwned)
        {
            return true;
        }
        return roomSide.IsRoomEntrance && otherSide.RoomsExiting != null && otherSide.RoomsExiting.Contains(roomSide.OwningRoomId);
    }

    /// <summary>
    /// The origin may be unwalkable (a person standing at a prop) and so may the destination; every
    /// cell in between must be walkable. Returns the cells from origin to destination, or null.
    /// </summary>
    public static List<GridCell> GetPathToCell(GridCell origin, GridCell destination)
    {
        if (origin == null || destination == null)
        {
            return null;
        }

        Dictionary<GridCell, GridCell> cameFrom = new Dictionary<GridCell, GridCell>();
        Dictionary<GridCell, int> cost = new Dictionary<GridCell, int>();
        PriorityQueue<GridCell, int> open = new PriorityQueue<GridCell, int>();
        cost[origin] = 0;
        open.Enqueue(origin, origin.GridDistance(destination));

        while (open.Count > 0)
        {
            GridCell current = open.Dequeue();
            if (current == destination)
            {
                List<GridCell> path = new List<GridCell>();
                for (GridCell cell = destination; cell != null; cell = cameFrom.ContainsKey(cell) ? cameFrom[cell] : null)
                {
                    path.Add(cell);
                }
                path.Reverse();
                return path;
            }

            List<GridCell> neighbours = current.GetCellNeighbours(false);
            for (int i = 0; i < neighbours.Count; i++)
            {
                GridCell next = neighbours[i];
                if (next == null || (next != destination && !IsCellWalkable(next)) || !CanStep(current, next))
                {
                    continue;
                }
                int nextCost = cost[current] + 1;
                int oldCost;
                if (cost.TryGetValue(next, out oldCost) && oldCost <= nextCost)
                {
                    continue;
                }
                cost[next] = nextCost;
                cameFrom[next] = current;
                open.Enqueue(next, nextCost + next.GridDistance(destination));
            }
        }

        return null;
    }

    /// <summary>
    /// Every walkable cell within size steps of the center (the center included), as a new list the
    /// caller may change.
    /// </summary>
    public static List<GridCell> ReachableNeighbourhood(GridCell center, int size)
    {
        List<GridCell> result = new List<GridCell>();
        if (center == null)
        {
            return result;
        }

        Dictionary<GridCell, int> steps = new Dictionary<GridCell, int>();
        Queue<GridCell> queue = new Queue<GridCell>();
        steps[center] = 0;
        queue.Enqueue(center);
        result.Add(center);
        while (queue.Count > 0)
        {
            GridCell current = queue.Dequeue();
            if (steps[current] >= size)
            {
                continue;
            }
            List<GridCell> neighbours = current.GetCellNeighbours(false);
            for (int i = 0; i < neighbours.Count; i++)
            {
                GridCell next = neighbours[i];
                if (next == null || steps.ContainsKey(next) || !IsCellWalkable(next) || !CanStep(current, next))
                {
                    continue;
                }
                steps[next] = steps[current] + 1;
                queue.Enqueue(next);
                result.Add(next);
            }
        }
        return result;
    }

    /// <summary>
    /// Every cell that can be walked to from the start, skipping the blocked cells.
    /// </summary>
    public static HashSet<GridCell> FloodFill(GridCell start, HashSet<GridCell> blocked = null)
    {
        HashSet<GridCell> reached = new HashSet<GridCell>();
        if (!IsCellWalkable(start) || (blocked != null && blocked.Contains(start)))
        {
            return reached;
        }
        Queue<GridCell> queue = new Queue<GridCell>();
        reached.Add(start);
        queue.Enqueue(start);
        while (queue.Count > 0)
        {
            GridCell current = queue.Dequeue();
            List<GridCell> neighbours = current.GetCellNeighbours(false);
            for (int i = 0; i < neighbours.Count; i++)
            {
                GridCell next = neighbours[i];
                if (next == null || reached.Contains(next) || !IsCellWalkable(next) || !CanStep(current, next)
                    || (blocked != null && blocked.Contains(next)))
                {
                    continue;
                }
                reached.Add(next);
                queue.Enqueue(next);
            }
        }
        return reached;
    }
}
