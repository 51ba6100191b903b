using System;
using UnityEngine;

/// <summary>
/// One production place: the item being made and when it is done. ItemType NONE means the slot is
/// free. A finished item waits in the slot until it is claimed into the warehouse.
/// </summary>
public class WarehouseProductionSlot
{
    public WarehouseItemType ItemType;
    private TimeObject timer;

    public WarehouseProductionSlot()
    {
        Clear();
    }

    public bool IsAvailable
    {
        get { return ItemType == WarehouseItemType.NONE; }
    }

    public void Clear()
    {
        ItemType = WarehouseItemType.NONE;
        timer = new TimeObject(TimeManager.Now, TimeManager.Now);
    }

    /// <summary>
    /// Starts making the item for its full production time.
    /// </summary>
    public void StartProduction(WarehouseItemType itemType)
    {
        ItemType = itemType;
        InitTimer(TimeManager.GetFutureDateTime(GetDuration()));
    }

    /// <summary>
    /// An end time of now or earlier makes the item ready at once.
    /// </summary>
    public void InitTimer(DateTime endTime)
    {
        timer.InitTimer(TimeManager.Now, endTime);
    }

    public DateTime GetEndTime()
    {
        return timer.EndTime;
    }

    public float GetDuration()
    {
        if (IsAvailable)
        {
            return 0f;
        }
        return WarehouseItemDefinition.GetItemProductionTime(ItemType);
    }

    public float GetRemainingTime()
    {
        if (IsAvailable)
        {
            return 0f;
        }
        return timer.TimeRemaining;
    }

    public bool CanClaimItem()
    {
        return !IsAvailable && timer.HasFinished;
    }

    /// <summary>
    /// Moves a finished item into the warehouse and frees the slot. Fails while the item is not
    /// ready or the warehouse has no room for it.
    /// </summary>
    public bool ClaimItem(bool dismissProductionPanelAfterCompletion)
    {
        if (!CanClaimItem() || !Warehouse.PlayerWarehouse.CanAddItem(ItemType, 1))
        {
            return false;
        }

        WarehouseItemType claimed = ItemType;
        Warehouse.PlayerWarehouse.AddItem(claimed, 1);
        Clear();
        TutorialActionManager.WarehouseItemClaimed(claimed);

        if (dismissProductionPanelAfterCompletion && !GalvoviaSettings.IsTesting && UIController.Instance != null)
        {
            UIController.Instance.WarehouseShopController.ToggleProductionPanel(false);
        }
        return true;
    }

    public void SpeedUpProduction(int seconds)
    {
        if (IsAvailable || seconds <= 0)
        {
            return;
        }
        timer.IncreaseEndTime(-seconds);
    }

    public int GetInstantPrice()
    {
        // The cures tutorial has the player finish its herbal teas for free.
        if (IsAvailable || TutorialActionManager.ShouldInstantCuresBeFree())
        {
            return 0;
        }
        return GetInstantDiamondPrice(GetRemainingTime());
    }

    /// <summary>
    /// Diamonds to finish the given seconds at once: WarehouseProductionCostPerSecond per second,
    /// rounded up, and free at or under InstantTimerCostFreeTime. 600 seconds cost 3.
    /// </summary>
    public static int GetInstantDiamondPrice(float seconds)
    {
        if (seconds <= GalvoviaSettings.InstantTimerCostFreeTime)
        {
            return 0;
        }
        return Mathf.Max(1, Mathf.CeilToInt(seconds * GalvoviaSettings.WarehouseProductionCostPerSecond));
    }

    /// <summary>
    /// The production seconds that the given diamonds are worth at the instant price, never more
    /// than the production time itself: 2 diamonds buy 444 seconds.
    /// </summary>
    public static int GetInstantDiamondTimeValue(float originalTime, int diamonds)
    {
        float seconds = diamonds / GalvoviaSettings.WarehouseProductionCostPerSecond;
        return (int)Mathf.Min(originalTime, seconds);
    }
}
