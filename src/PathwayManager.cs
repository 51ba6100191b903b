/*
 * Creates the grid cells of a list of pathway strips and keeps them grouped by strip. It then sets
 * each cell's open and corridor flags from the state of the blocks that strip links.
 * CreatePathways asks GridManager.Instance to create every cell, so the grid manager must exist
 * first. UpdatePathways can be called again at any time to refresh the flags. Outside strips stay
 * open but are never marked as corridors.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps the cells of the current grid's pathways and opens each corridor once the blocks it links
/// are open.
/// </summary>
public static class PathwayManager
{
    public static List<GridCell> HospitalPathwayCells = new List<GridCell>();

    private static Dictionary<PathwayDefinition, List<GridCell>> cellsPerPathway = new Dictionary<PathwayDefinition, List<GridCell>>();

    public static void Clear()
    {
        HospitalPathwayCells.Clear();
        cellsPerPathway.Clear();
    }

    /// <summary>
    /// Cells that already belong to a block are left to the block; only the gap cells are added.
    /// </summary>
    public static void CreatePathways(List<PathwayDefinition> pathways)
    {
        // Clearing first makes a second call replace the earlier pathways instead of adding to
        // them.
        Clear();
        if (pathways == null)
        {
            return;
        }

        for (int i = 0; i < pathways.Count; i++)
        {
            PathwayDefinition pathway = pathways[i];
            List<GridCell> cells = new List<GridCell>();
            // For example, LowerLeft (21, 11) with Size (2, 3) covers x 21-22 and y 11-13, which
            // is six cells.
            for (int x = (int)pathway.LowerLeft.x; x < pathway.LowerLeft.x + pathway.Size.x; x++)
            {
                for (int y = (int)pathway.LowerLeft.y; y < pathway.LowerLeft.y + pathway.Size.y; y++)
                {
                    GridCell cell = GridManager.Instance.CreateCell(x, y, null);
                    // A null cell is skipped, so it is in neither the strip's list nor
                    // HospitalPathwayCells.
                    if (cell == null)
                    {
                        continue;
                    }
                    cell.IsOutside = pathway.IsOutside;
                    cells.Add(cell);
                    HospitalPathwayCells.Add(cell);
                }
            }
            cellsPerPathway[pathway] = cells;
        }
        UpdatePathways();
    }

    public static void UpdatePathways()
    {
        foreach (KeyValuePair<PathwayDefinition, List<GridCell>> pair in cellsPerPathway)
        {
            // A strip that links blocks 8 and 1 opens only once both blocks are open.
            bool open = pair.Key.IsOutside || AreBlocksOpen(pair.Key.ConnectedBlocks);
            for (int i = 0; i < pair.Value.Count; i++)
            {
                pair.Value[i].IsOpen = open;
                pair.Value[i].IsCorridor = open && !pair.Key.IsOutside;
            }
        }
    }

    private static bool AreBlocksOpen(int[] blockIds)
    {
        // An unknown block id counts as closed. An empty array would return true here, but
        // IsOutside already covers that case.
        for (int i = 0; i < blockIds.Length; i++)
        {
            GridBlock block = BlockManager.Instance.GetBlockById(blockIds[i]);
            if (block == null || !block.IsOpen)
            {
                return false;
            }
        }
        return true;
    }
}
