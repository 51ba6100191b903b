using UnityEngine;
using System.Collections.Generic;
using System;

public class HandymanCloset : Room
{
    /// <summary>
    /// Rebuilt on placement, move and range upgrade; replaced by a new list in the non-block mode,
    /// so do not hold references to an older list.
    /// </summary>
    public List<GridCell> CellsInRange;
    /// <summary>
    /// Filled lazily by GetWanderingCells and emptied through ClearWanderingCells when saved paths
    /// are reset.
    /// </summary>
    private List<GridCell> wanderingCells; // all cells in range that aren't obstructed
    public int RangeBonus;
    
    public HandymanCloset() : base() { }

    public override void Init(RoomType roomType)
    {
        base.Init(roomType);

        CellsInRange = new List<GridCell>();
        // Runs before RangeBonus is reset below, so on re-init the first range computation uses
        // the previous bonus.
        UpdateCellsInRange();

        // Initialize wandering range cells
        wanderingCells = new List<GridCell>(CellsInRange.Count);

        // Initialize bonus
        RangeBonus = 0;
        
        int numSlots = GalvoviaSettings.HandymanClosetStaffSlots;
        // create handyman slots
        while (StaffSlots.Count < numSlots)
        {
            StaffSlots.Add(new RoomStaffSlot(this));
        }
    }

    /// <summary>
    /// Makes larger the range of the handyman closet when it goes
    /// up a level
    /// </summary>
    /// <param name="newLevel">the level that the hosptial is going to</param>
    public override void ApplyLevelUpgrade(RoomDefinition.RoomLevelDefinition newLevel)
    {
        base.ApplyLevelUpgrade(newLevel);
        if (newLevel == null)
        {
            return;
        }

        // Only a positive increase changes the range; the bonus accumulates across levels.
        if (newLevel.RangeIncrease > 0)
        {
            RangeBonus += newLevel.RangeIncrease;
            UpdateCellsInRange();
        }
    }

    public override void ItemMoved()
    {
        base.ItemMoved();
        UpdateCellsInRange();

        // Handymen assigned to this closet are told it moved once its range has been recomputed.
        for (int i = 0; i < StaffSlots.Count; i++)
        {
            if (StaffSlots[i] != null)
            {
                var handyman = StaffSlots[i].Staff as Handyman;
                if (handyman != null)
                {
                    handyman.CurrentRoomMoved();
                }
            }
        }
    }

    /// <summary>
    /// Double-Checks the range of the closet when it gets placed well.
    /// </summary>
    public override void FinishRoomPlacement()
    {
        base.FinishRoomPlacement();
        UpdateCellsInRange();
    }

    /// <summary>
    /// The the new valid cells that are in the range of the prop from its
    /// center cell
    /// </summary>
    public void UpdateCellsInRange()
    {
        // Handles edge case where list is initialized after overlap operation
        if (CellsInRange == null)
        {
            CellsInRange = new List<GridCell>();
        }
        else
        {
            CellsInRange.Clear();
        }

        if (CenterCell == null) return;

        // In block mode the range is the whole block region of the center cell and ignores
        // RangeBonus.
        if (GalvoviaSettings.HandymanRangeIsBlock)
        {
            // Get blocks in this region
            int regionId = CenterCell.BlockRegion;
            List<GridBlock> blocksInRegion = BlockManager.Instance.GetBlocksInRegion(regionId);
            for (int i=0; i < blocksInRegion.Count; i++)
            {
                CellsInRange.AddRange(blocksInRegion[i].Cells);
            }
        }
        else 
        {
            CellsInRange = GridManager.Instance.GetCellsInRange(CenterCell, GetTotalClosetRange());
        }
    }

    public void ClearWanderingCells()
    {
        if (wanderingCells != null)
        {
            wanderingCells.Clear();
        }
    }

    public List<GridCell> GetWanderingCells()
    {
        // Recomputed only when empty, so a closet with no valid cells rescans on every call.
        // Throws if Init has not created the list.
        if (wanderingCells == null || wanderingCells.IsEmpty())
        {
            for (int i = 0; i < CellsInRange.Count; i++)
            {
                GridCell cell = CellsInRange[i];
                // Adds isReachable check to getWanderingCells()
                bool cellValid = PathManager.IsCellValidWanderingTarget(cell);
                if (cellValid)
                {
                    wanderingCells.Add(cell);
                }
            }
        }
        return wanderingCells;
    }

    public int GetTotalClosetRange()
    {
        return GalvoviaSettings.BaseHandymanRange + RangeBonus;
    }

}
