using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wall standing on one border cell of a room: which sides of the cell are walled and which
/// inner wall paint it shows.
/// </summary>
public class WallCorner
{
    public long RoomId;
    public GridCell Cell;
    public List<Vector2> WalledSides = new List<Vector2>();
    public Vector3 Position;
    public InnerWallPaintType Paint { get; private set; }

    public WallCorner(long roomId, GridCell cell)
    {
        RoomId = roomId;
        Cell = cell;
        Position = cell.Position + (GalvoviaSettings.ShouldLowerWalls ? GalvoviaSettings.WallLowerOffset : Vector3.zero);
    }

    public bool IsCorner { get { return WalledSides.Count >= 2; } }

    public void SetPaint(InnerWallPaintType paintType)
    {
        Paint = paintType;
    }
}
