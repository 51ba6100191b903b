using System.Collections.Generic;

/// <summary>
/// A group of blocks bought together, with the caps that apply inside it. Id is the key the region
/// has in its GridDefinition and is set there.
/// </summary>
public class GridRegionDefinition
{
    public int Id;
    public List<int> BlockIds;
    public int FilthMax;
    public int HappinessMax;
    public int HealthMax;

    public GridRegionDefinition(int[] blockIds, int filthMax, int happinessMax, int healthMax)
    {
        BlockIds = new List<int>(blockIds);
        FilthMax = filthMax;
        HappinessMax = happinessMax;
        HealthMax = healthMax;
    }

    public bool DoesRegionContainBlock(int blockId)
    {
        return BlockIds.Contains(blockId);
    }
}
