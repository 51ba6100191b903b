/*
 * Describes a grid layout as blocks placed by lower-left corner and size, regions that group block
 * ids, pathways and an entrance position, and works out the overall grid size from them. The
 * static constructor builds one main and one testing definition from static tables.
 * GetCurrentGridDefinition chooses between them by UsingTestingGrid at each call, so the flag must
 * be set before callers fetch a definition. Each new definition writes its dictionary keys into
 * its region objects as their ids and then computes width and height.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridDefinition
{
    private static GridDefinition mainGridDefinition;
    private static GridDefinition testingGridDefinition;

    /// <summary>
    /// Read on every GetCurrentGridDefinition call; switching it changes which prebuilt definition
    /// is returned, but neither is rebuilt.
    /// </summary>
    public static bool UsingTestingGrid = false;

    public int GridWidth;
    public int GridHeight;
    
    public Dictionary<int, Vector2> BlockLowerLeftCoords;
    public Dictionary<int, Vector2> BlockSizes;
    public Dictionary<int, GridRegionDefinition> BlockRegions;
    public List<PathwayDefinition> Pathways;

    public Vector2 HospitalEntranceCoords;

    /// <summary>
    /// The region ids must be assigned before anything reads them, and the size needs every block
    /// in BlockLowerLeftCoords to have an entry in BlockSizes.
    /// </summary>
    public GridDefinition(Dictionary<int, Vector2> blockLowerLeftCoords,
        Dictionary<int, Vector2> blockSizes,
        Dictionary<int, GridRegionDefinition> blockRegions,
        List<PathwayDefinition> pathways,
        Vector2 entranceOffset)
    {
        BlockLowerLeftCoords = blockLowerLeftCoords;
        BlockSizes = blockSizes;
        BlockRegions = blockRegions;
        Pathways = pathways;
        HospitalEntranceCoords = entranceOffset;

        InitRegionIds();
        CalculateGridSize();
    }

    /// <summary>
    /// Keyed by block id; each block needs a matching entry in the sizes table, or
    /// CalculateGridSize throws.
    /// </summary>
    private static Dictionary<int, Vector2> mainGridBlockLowerLeftCoords = new Dictionary<int, Vector2> {
        { 1, new Vector2(21f, 0f)},
        { 2, new Vector2(31f, 0f)},
        { 3, new Vector2(41f, 0f)},
        {4, new Vector2(41f, 6f) },
        {5, new Vector2(31f, 11f) },
        {6, new Vector2(36f, 11f) },
        {7, new Vector2(41f, 11f) },
        {8, new Vector2(5f, 14f) },
        {9, new Vector2(44f, 19f) },
        {12, new Vector2(44f, 29f) },
        {15, new Vector2(44f, 39f) },
        {10, new Vector2(26f, 34f) },
        {11, new Vector2(31f, 29f) },
        {13, new Vector2(14f, 39f) },
        {14, new Vector2(26f, 39f) },
        { 16, new Vector2(53f, 0f) },
        { 17, new Vector2(51f, 2f) },
        { 18, new Vector2(53f, 14f) },
        { 19, new Vector2(74f, 25f) },
        { 20, new Vector2(62f, 28f) },
        { 21, new Vector2(64f, 34f) },
        { 22, new Vector2(62f, 46f) },
        { 23, new Vector2(70f, 49f) }
    };

    private static Dictionary<int, Vector2> mainGridBlockSizes = new Dictionary<int, Vector2>()
    {
        { 1, new Vector2(10f, 11f) },
        { 2, new Vector2(10f, 11f) },
        { 3, new Vector2(7f, 6f) },
        { 4, new Vector2(7f, 5f) },
        { 7, new Vector2(7f, 5f) },
        { 5, new Vector2(5f, 5f) },
        { 6, new Vector2(5f, 5f) },
        { 8, new Vector2(18f, 22f) },
        { 10, new Vector2(5f, 5f) },
        { 11, new Vector2(10f, 10f) },
        { 13, new Vector2(12f, 11f) },
        { 14, new Vector2(15f, 11f) },
        { 9, new Vector2(15f, 10f) },
        { 12, new Vector2(15f, 10f) },
        { 15, new Vector2(15f, 10f) },
        { 16, new Vector2(16f, 2f) },
        { 17, new Vector2(20f, 12f) },
        { 18, new Vector2(16f, 2f) },
        { 19, new Vector2(3f, 3f) },
        { 20, new Vector2(15f, 6f) },
        { 21, new Vector2(13f, 12f) },
        { 22, new Vector2(15f, 3f) },
        { 23, new Vector2(7f, 5f) },
    };

    /// <summary>
    /// Region 0 holds only block 8, which GetInitiallyOpenedRegion returns as the starting region.
    /// </summary>
    private static readonly Dictionary<int, GridRegionDefinition> mainGridBlockRegions = new Dictionary<int, GridRegionDefinition>()
    {
        { 0, new GridRegionDefinition(new int[] { 8 }, filthMax: 0, happinessMax: 0, healthMax: 0) },
        { 1, new GridRegionDefinition(new int[] { 1, 2, 3, 4, 5, 6, 7 }, filthMax: 10000, happinessMax: 12, healthMax: 9) },
        { 2, new GridRegionDefinition(new int[] { 10, 11, 13, 14 }, filthMax: 70000, happinessMax: 22, healthMax: 15) },
        { 3, new GridRegionDefinition(new int[] { 9, 12, 15 }, filthMax: 400000, happinessMax: 42, healthMax: 21) },
        { 4, new GridRegionDefinition(new int[] { 16, 17, 18 }, filthMax: 650000, happinessMax: 60, healthMax: 27) },
        { 5, new GridRegionDefinition(new int[] { 19, 20, 21, 22, 23 }, filthMax: 900000, happinessMax: 85, healthMax: 37) },
    };

    private static Dictionary<int, Vector2> testingGridLowerLeftCoords = new Dictionary<int, Vector2> {
        { 1, new Vector2(0f, 0f)},
        { 2, new Vector2(100f, 100f)}
    };

    private static Dictionary<int, Vector2> testingGridBlockSizes = new Dictionary<int, Vector2>()
    {
        { 1, new Vector2(100f, 100f) },
        { 2, new Vector2(50f, 50f) }
    };

    private static readonly Dictionary<int, GridRegionDefinition> testingGridBlockRegions = new Dictionary<int, GridRegionDefinition>()
    {
        { 0, new GridRegionDefinition(new int[] { 1 }, filthMax:0, happinessMax:0, healthMax:0) },
        { 1, new GridRegionDefinition(new int[] { 2 }, filthMax:0, happinessMax:0, healthMax:0) }
    };

    /// <summary>
    /// Static field initializers run before this body, so every table it passes is already filled.
    /// The testing grid has no pathways.
    /// </summary>
    static GridDefinition()
    {
        mainGridDefinition = new GridDefinition(mainGridBlockLowerLeftCoords,
            mainGridBlockSizes,
            mainGridBlockRegions,
            PathwayDefinition.MainGridPathways,
            new Vector2(1f, 25f));
        
        testingGridDefinition = new GridDefinition(testingGridLowerLeftCoords,
            testingGridBlockSizes,
            testingGridBlockRegions,
            null,
            new Vector2(0f, 0f));
    }

    public static GridDefinition GetCurrentGridDefinition()
    {
        if (UsingTestingGrid)
        {
            return testingGridDefinition;
        } else
        {
            return mainGridDefinition;
        }
    }

    /// <summary>
    /// Returns 0 for both definitions.
    /// </summary>
    public int GetInitiallyOpenedRegion()
    {
        return 0;
    }

    /// <summary>
    /// Takes the furthest right and top block edges and adds a 15-cell margin. For the main grid,
    /// the widest right edge is 77 (for example 62+15) and the highest top is 54 (49+5), giving 92
    /// by 69.
    /// </summary>
    private void CalculateGridSize()
    {
        int maxGridWidthNeeded = -1;
        int maxGridHeightNeeded = -1;
        foreach(KeyValuePair<int, Vector2> next in BlockLowerLeftCoords)
        {
            Vector2 lowerLeft = next.Value;
            // Throws KeyNotFoundException when a positioned block has no size entry.
            Vector2 size = BlockSizes[next.Key];

            int rightEdge = (int)(lowerLeft.x + size.x);
            int topEdge = (int)(lowerLeft.y + size.y);
            if (rightEdge > maxGridWidthNeeded)
            {
                maxGridWidthNeeded = rightEdge;
            }
            if (topEdge > maxGridHeightNeeded)
            {
                maxGridHeightNeeded = topEdge;
            }
        }

        GridWidth = maxGridWidthNeeded + 15;
        GridHeight = maxGridHeightNeeded + 15;
    }

    /// <summary>
    /// Stores each dictionary key on its region object. For the static region tables this changes
    /// the shared instances.
    /// </summary>
    private void InitRegionIds()
    {
        foreach (KeyValuePair<int, GridRegionDefinition> regionPair in BlockRegions)
        {
            int regionId = regionPair.Key;
            GridRegionDefinition region = regionPair.Value;

            region.Id = regionId;
        }
    }

    /// <summary>
    /// Indexes the dictionary directly, so an unknown id throws.
    /// </summary>
    public Vector2 GetBlockSize(int blockId)
    {
        return BlockSizes[blockId];
    }

    /// <summary>
    /// Unlike GetBlockSize, an unknown id does not throw; it returns Vector2.left, which is (-1,
    /// 0).
    /// </summary>
    public Vector2 GetBlockLowerLeft(int blockId)
    {
        if (BlockLowerLeftCoords.ContainsKey(blockId))
        {
            return BlockLowerLeftCoords[blockId];
        } else
        {
            return Vector2.left;
        }
    }

    /// <summary>
    /// Returns the first region whose DoesRegionContainBlock accepts the id, or null when there are
    /// no regions or none match.
    /// </summary>
    public GridRegionDefinition GetRegionContainingBlock(int blockId)
    {
        if (BlockRegions == null)
        {
            return null;
        }
        foreach (GridRegionDefinition region in BlockRegions.Values)
        {
            if (region.DoesRegionContainBlock(blockId))
            {
                return region;
            }
        }
        return null;
    }

    /// <summary>
    /// Null both when there is no region table and when the id is missing.
    /// </summary>
    public GridRegionDefinition GetRegionById(int regionId)
    {
        if (BlockRegions != null)
        {
            if (BlockRegions.ContainsKey(regionId))
            {
                return BlockRegions[regionId];
            }
        }
        return null;
    }

    /// <summary>
    /// Counts the regions that are defined, giving 6 for the main grid and 2 for the testing grid,
    /// and 0 when there is no table.
    /// </summary>
    public int GetRegionsCount()
    {
        if (BlockRegions != null)
        {
            return BlockRegions.Count;
        }
        return 0;
    }
}
