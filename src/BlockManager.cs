using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The land blocks of the current grid and their purchase. Blocks are bought a region at a time:
/// each block of region r costs BlockPrice * BlockPriceMultiplier^(r - 1) coins, the region needs
/// 5 * (r - 1) blueprints and player level 3 * r. Created lazily on first access.
/// </summary>
public class BlockManager
{
    private static BlockManager instance;
    public static BlockManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BlockManager();
            }
            return instance;
        }
    }

    public const int BlueprintsPerRegion = 5;
    public const int UnlockLevelsPerRegion = 3;

    public List<GridBlock> GridBlocks = new List<GridBlock>();

    public void CreateBlocks(GridDefinition definition)
    {
        Clear();
        foreach (KeyValuePair<int, Vector2> pair in definition.BlockLowerLeftCoords)
        {
            GridRegionDefinition region = definition.GetRegionContainingBlock(pair.Key);
            int elevation = pair.Key == GalvoviaSettings.LobbyBlockId ? (int)GalvoviaSettings.LobbyBlockElevation : 0;
            GridBlocks.Add(new GridBlock(pair.Key, region != null ? region.Id : -1, pair.Value, definition.GetBlockSize(pair.Key), elevation));
        }
    }

    public void Clear()
    {
        GridBlocks.Clear();
    }

    /// <summary>
    /// Opens the blocks of the initially opened region and the StartingBlocks of the settings.
    /// </summary>
    public void OpenStartingBlocks(GridDefinition definition)
    {
        int startRegion = definition.GetInitiallyOpenedRegion();
        foreach (GridBlock block in GridBlocks)
        {
            if (block.BlockRegion == startRegion || System.Array.IndexOf(GalvoviaSettings.StartingBlocks, block.BlockId) >= 0)
            {
                block.IsOpen = true;
            }
        }
    }

    public GridBlock GetBlockById(int blockId)
    {
        return GridBlocks.Find(block => block.BlockId == blockId);
    }

    public List<GridBlock> GetBlocksInRegion(int regionId)
    {
        return GridBlocks.FindAll(block => block.BlockRegion == regionId);
    }

    public bool IsBlockRegionOpen(int regionId)
    {
        List<GridBlock> blocks = GetBlocksInRegion(regionId);
        return blocks.Count > 0 && blocks.TrueForAll(block => block.IsOpen);
    }

    /// <summary>
    /// The open block whose cell lies under the position, or else the open block whose center is
    /// closest to it.
    /// </summary>
    public GridBlock SnapToBlock(Vector3 position)
    {
        GridCell cell = GridManager.Instance.SnapToGrid(position);
        if (cell != null && cell.OwningBlock != null && cell.OwningBlock.IsOpen)
        {
            return cell.OwningBlock;
        }

        GridBlock closest = null;
        float closestSqrDist = float.MaxValue;
        foreach (GridBlock block in GridBlocks)
        {
            float sqrDist = (block.GetCenterPosition() - position).sqrMagnitude;
            if (block.IsOpen && sqrDist < closestSqrDist)
            {
                closest = block;
                closestSqrDist = sqrDist;
            }
        }
        return closest;
    }

    public int GetBlockRegionPrice(int regionId)
    {
        if (regionId <= 0)
        {
            return 0;
        }
        float blockPrice = GalvoviaSettings.BlockPrice * Mathf.Pow(GalvoviaSettings.BlockPriceMultiplier, regionId - 1);
        return Mathf.RoundToInt(blockPrice) * GetBlocksInRegion(regionId).Count;
    }

    public int GetBlockBlueprintsPrice(int regionId)
    {
        return Mathf.Max(0, regionId - 1) * BlueprintsPerRegion;
    }

    public int GetBlockRegionUnlockLevel(int regionId)
    {
        return Mathf.Max(0, regionId) * UnlockLevelsPerRegion;
    }

    public bool IsBlockRegionLevelUnlocked(int regionId)
    {
        return PlayerProfile.CurrentPlayer.Level >= GetBlockRegionUnlockLevel(regionId);
    }

    public bool CanAffordBlockRegion(int regionId)
    {
        return PlayerProfile.CurrentPlayer.CanPay(GetBlockRegionPrice(regionId), Currency.Regular)
            && Warehouse.PlayerWarehouse.GetItemStocks(WarehouseItemType.Misc_Blueprint) >= GetBlockBlueprintsPrice(regionId);
    }

    /// <summary>
    /// Takes the coins and blueprints (unless deductCost is false, when the caller has settled them),
    /// opens the region's blocks and the corridors to them, and grants BlockPurchaseExpReward of the
    /// price as experience. False when the region is unknown, already open or not affordable.
    /// </summary>
    public bool PurchaseBlockRegion(int regionId, bool deductCost = true)
    {
        List<GridBlock> blocks = GetBlocksInRegion(regionId);
        if (blocks.Count == 0 || IsBlockRegionOpen(regionId))
        {
            return false;
        }

        int price = GetBlockRegionPrice(regionId);
        if (deductCost)
        {
            if (!CanAffordBlockRegion(regionId) || !PlayerProfile.CurrentPlayer.Pay(price, Currency.Regular))
            {
                return false;
            }
            int blueprints = GetBlockBlueprintsPrice(regionId);
            if (blueprints > 0)
            {
                Warehouse.PlayerWarehouse.RemoveItem(WarehouseItemType.Misc_Blueprint, blueprints);
            }
        }

        for (int i = 0; i < blocks.Count; i++)
        {
            blocks[i].IsOpen = true;
        }
        GridManager.Instance.UpdateBlockCorridors();
        if (HospitalEnvironmentManager.Instance != null)
        {
            HospitalEnvironmentManager.Instance.UpdateEnvironment();
        }

        int expReward = Mathf.RoundToInt(price * GalvoviaSettings.BlockPurchaseExpReward);
        PlayerProfile.CurrentPlayer.ReceiveExp(expReward);
        if (UIController.Instance != null)
        {
            UIController.Instance.PlayerReceivedExp(expReward);
        }
        return true;
    }
}
