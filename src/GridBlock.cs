using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One rectangle of land on the grid. Opening or closing the block opens or closes every cell in it.
/// </summary>
public class GridBlock
{
    public int BlockId;
    public int BlockRegion;
    public int Elevation;
    public Vector2 LowerLeft;
    public Vector2 Size;
    public List<GridCell> Cells = new List<GridCell>();

    private bool isOpen;
    public bool IsOpen
    {
        get { return isOpen; }
        set
        {
            isOpen = value;
            for (int i = 0; i < Cells.Count; i++)
            {
                Cells[i].IsOpen = value;
            }
        }
    }

    public GridBlock(int blockId, int blockRegion, Vector2 lowerLeft, Vector2 size, int elevation)
    {
        BlockId = blockId;
        BlockRegion = blockRegion;
        LowerLeft = lowerLeft;
        Size = size;
        Elevation = elevation;
    }

    public bool ContainsCoords(int x, int y)
    {
        return x >= LowerLeft.x && x < LowerLeft.x + Size.x && y >= LowerLeft.y && y < LowerLeft.y + Size.y;
    }

    /// <summary>
    /// World position of the block's middle, used to find the block nearest to a point.
    /// </summary>
    public Vector3 GetCenterPosition()
    {
        return GridManager.Instance.GetCellPosition(LowerLeft.x + (Size.x - 1) / 2f, LowerLeft.y + (Size.y - 1) / 2f, Elevation);
    }
}
