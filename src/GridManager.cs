using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the cells of the current grid, built from the current GridDefinition: one cell per block
/// square and per pathway square, null everywhere else. Created lazily on first access.
/// </summary>
public class GridManager
{
    private static GridManager instance;
    public static GridManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GridManager();
            }
            return instance;
        }
    }

    private GridCell[,] cells;

    public GridDefinition Definition { get; private set; }
    public int TotalGridWidth { get; private set; }
    public int TotalGridHeight { get; private set; }
    public bool IsGridCreated { get { return cells != null; } }

    /// <summary>
    /// Result of the last CheckMapValidity: false when the checked item would cut a placed item off
    /// from the entrance.
    /// </summary>
    public bool IsMapValid { get; private set; } = true;

    /// <summary>
    /// Builds cells, blocks and pathways and opens the starting blocks. Every other block starts
    /// closed, so a loaded save opens its own blocks afterwards.
    /// </summary>
    public void CreateGrid()
    {
        Definition = GridDefinition.GetCurrentGridDefinition();
        TotalGridWidth = Definition.GridWidth;
        TotalGridHeight = Definition.GridHeight;
        cells = new GridCell[TotalGridWidth, TotalGridHeight];
        IsMapValid = true;

        BlockManager.Instance.CreateBlocks(Definition);
        foreach (GridBlock block in BlockManager.Instance.GridBlocks)
        {
            for (int x = (int)block.LowerLeft.x; x < block.LowerLeft.x + block.Size.x; x++)
            {
                for (int y = (int)block.LowerLeft.y; y < block.LowerLeft.y + block.Size.y; y++)
                {
                    GridCell cell = CreateCell(x, y, block);
                    if (cell != null)
                    {
                        block.Cells.Add(cell);
                    }
                }
            }
        }
        PathwayManager.CreatePathways(Definition.Pathways);
        BlockManager.Instance.OpenStartingBlocks(Definition);
        PathManager.Instance.Init();
        UpdateBlockCorridors();
    }

    public void DestroyGrid()
    {
        cells = null;
        TotalGridWidth = 0;
        TotalGridHeight = 0;
        BlockManager.Instance.Clear();
        PathwayManager.Clear();
    }

    /// <summary>
    /// Returns null when the square is off the grid or already has a cell.
    /// </summary>
    public GridCell CreateCell(int x, int y, GridBlock block)
    {
        if (x < 0 || y < 0 || x >= TotalGridWidth || y >= TotalGridHeight || cells[x, y] != null)
        {
            return null;
        }
        GridCell cell = new GridCell();
        cell.Init(GetCellPosition(x, y, block != null ? block.Elevation : 0), x, y, block);
        cells[x, y] = cell;
        return cell;
    }

    public Vector3 GetCellPosition(float x, float y, int elevation)
    {
        return GalvoviaSettings.GridBottomLeft + new Vector3(x * GalvoviaSettings.PhysicalCellWidth, elevation, y * GalvoviaSettings.PhysicalCellHeight);
    }

    public GridCell GetGridCell(int x, int y)
    {
        if (cells == null || x < 0 || y < 0 || x >= TotalGridWidth || y >= TotalGridHeight)
        {
            return null;
        }
        return cells[x, y];
    }

    public GridCell GetGridCell(Vector2 coords)
    {
        return GetGridCell((int)coords.x, (int)coords.y);
    }

    /// <summary>
    /// The cell under a world position, clamped to the grid edges; null over a hole.
    /// </summary>
    public GridCell SnapToGrid(Vector3 position)
    {
        if (cells == null)
        {
            return null;
        }
        Vector3 local = position - GalvoviaSettings.GridBottomLeft;
        int x = Mathf.Clamp(Mathf.RoundToInt(local.x / GalvoviaSettings.PhysicalCellWidth), 0, TotalGridWidth - 1);
        int y = Mathf.Clamp(Mathf.RoundToInt(local.z / GalvoviaSettings.PhysicalCellHeight), 0, TotalGridHeight - 1);
        return cells[x, y];
    }

    /// <summary>
    /// A new list of the existing side neighbours, plus the corner ones when diagonal is set.
    /// </summary>
    public List<GridCell> GetCellNeighbours(GridCell cell, bool diagonal)
    {
        List<GridCell> neighbours = new List<GridCell>(diagonal ? 8 : 4);
        if (cell == null)
        {
            return neighbours;
        }
        for (int dx = -1; dx <= 1; dx++)
        {
            for (int dy = -1; dy <= 1; dy++)
            {
                if ((dx == 0 && dy == 0) || (!diagonal && dx != 0 && dy != 0))
                {
                    continue;
                }
                GridCell next = GetGridCell(cell.GridX + dx, cell.GridY + dy);
                if (next != null)
                {
                    neighbours.Add(next);
                }
            }
        }
        return neighbours;
    }

    /// <summary>
    /// Every cell within range grid steps of the center, the center included.
    /// </summary>
    public List<GridCell> GetCellsInRange(GridCell center, int range)
    {
        List<GridCell> result = new List<GridCell>();
        if (center == null)
        {
            return result;
        }
        for (int x = center.GridX - range; x <= center.GridX + range; x++)
        {
            int rest = range - Mathf.Abs(x - center.GridX);
            for (int y = center.GridY - rest; y <= center.GridY + rest; y++)
            {
                GridCell cell = GetGridCell(x, y);
                if (cell != null)
                {
                    result.Add(cell);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Manhattan distance; a missing cell is infinitely far.
    /// </summary>
    public int GridDistance(GridCell a, GridCell b)
    {
        if (a == null || b == null)
        {
            return int.MaxValue;
        }
        return Mathf.Abs(a.GridX - b.GridX) + Mathf.Abs(a.GridY - b.GridY);
    }

    public float EuclideanDistance(GridCell a, GridCell b)
    {
        if (a == null || b == null)
        {
            return float.MaxValue;
        }
        float dx = a.GridX - b.GridX;
        float dy = a.GridY - b.GridY;
        return Mathf.Sqrt(dx * dx + dy * dy);
    }

    public GridCell GetEntranceCell()
    {
        return Definition == null ? null : GetGridCell(Definition.HospitalEntranceCoords);
    }

    /// <summary>
    /// Marks every cell walkable from the entrance, drops the cached paths and tells each placed
    /// room and corridor prop whether people can reach it.
    /// </summary>
    public void FindAllReachableCells()
    {
        if (cells == null)
        {
            return;
        }
        HashSet<GridCell> reached = AStarPathfinder.FloodFill(GetEntranceCell());
        foreach (GridCell cell in cells)
        {
            if (cell != null)
            {
                cell.IsCurrentlyReachable = reached.Contains(cell);
            }
        }

        PathManager.Instance.GridStateChanged();

        foreach (Room room in RoomManager.PlacedRooms)
        {
            if (room.GridItemUIController != null)
            {
                room.MarkAsUnreachable(room.RoomExit != null && room.RoomExit.IsCurrentlyReachable);
            }
        }
        foreach (Prop prop in PropManager.GetCorridorProps())
        {
            if (prop.GridItemUIController != null)
            {
                prop.MarkAsUnreachable(prop.CurrentInteractionCell != null && prop.CurrentInteractionCell.IsCurrentlyReachable);
            }
        }
    }

    /// <summary>
    /// Sets IsMapValid: the map stays valid when, with the item standing on its current cells, the
    /// entrance still reaches every other placed room, construction site and corridor prop.
    /// </summary>
    public void CheckMapValidity(GridItem item)
    {
        if (cells == null || item == null)
        {
            IsMapValid = true;
            return;
        }
        HashSet<GridCell> blocked = new HashSet<GridCell>(item.OverlappingCells ?? new List<GridCell>());
        HashSet<GridCell> reached = AStarPathfinder.FloodFill(GetEntranceCell(), blocked);

        bool valid = reached.Count > 0;
        List<Room> rooms = new List<Room>(RoomManager.PlacedRooms);
        rooms.AddRange(RoomManager.ConstructionSites);
        for (int i = 0; i < rooms.Count && valid; i++)
        {
            if (rooms[i] != item && rooms[i].RoomExit != null)
            {
                valid = reached.Contains(rooms[i].RoomExit);
            }
        }
        List<Prop> props = PropManager.GetCorridorProps();
        for (int i = 0; i < props.Count && valid; i++)
        {
            if (props[i] != item && props[i].CurrentInteractionCell != null)
            {
                valid = reached.Contains(props[i].CurrentInteractionCell);
            }
        }
        IsMapValid = valid;
    }

    /// <summary>
    /// Opens or closes each corridor to match its blocks, then recomputes reachability.
    /// </summary>
    public void UpdateBlockCorridors()
    {
        PathwayManager.UpdatePathways();
        FindAllReachableCells();
    }
}
