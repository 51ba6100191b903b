using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the walls of each room from its cells: every room cell with a side that leaves the room
/// gets a WallCorner, painted with the current inner wall paint.
/// </summary>
public static class RoomWallManager
{
    public static Dictionary<long, List<WallCorner>> WallsPerRoom = new Dictionary<long, List<WallCorner>>();

    /// <summary>
    /// Rebuilds the walls of the given rooms and drops the walls of rooms that no longer exist.
    /// </summary>
    public static void RebuildRoomWalls(List<Room> rooms)
    {
        List<long> removed = new List<long>();
        foreach (long roomId in WallsPerRoom.Keys)
        {
            if (RoomManager.GetRoomById(roomId, false) == null)
            {
                removed.Add(roomId);
            }
        }
        for (int i = 0; i < removed.Count; i++)
        {
            WallsPerRoom.Remove(removed[i]);
        }

        if (rooms == null)
        {
            return;
        }
        for (int i = 0; i < rooms.Count; i++)
        {
            if (rooms[i] != null)
            {
                WallsPerRoom[rooms[i].ItemId] = BuildWalls(rooms[i]);
            }
        }
    }

    public static void Clear()
    {
        WallsPerRoom.Clear();
    }

    private static List<WallCorner> BuildWalls(Room room)
    {
        List<WallCorner> walls = new List<WallCorner>();
        List<GridCell> roomCells = room.OverlappingCells;
        if (roomCells == null)
        {
            return walls;
        }
        foreach (GridCell cell in roomCells)
        {
            if (cell == null)
            {
                continue;
            }
            WallCorner corner = new WallCorner(room.ItemId, cell);
            foreach (Vector2 side in GridItem.RotationDirectionVectors.Values)
            {
                GridCell next = GridManager.Instance.GetGridCell(cell.GridX + (int)side.x, cell.GridY + (int)side.y);
                if (next == null || !roomCells.Contains(next))
                {
                    corner.WalledSides.Add(side);
                }
            }
            if (corner.WalledSides.Count > 0)
            {
                corner.SetPaint(PaintShop.Instance.CurrentInnerWallPaint);
                walls.Add(corner);
            }
        }
        return walls;
    }
}
