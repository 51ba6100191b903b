/*
 * Runs one timed booster slot. An item can be equipped only while the slot is idle. Activation
 * takes one item from the warehouse, starts a timer for the item's duration and marks the slot
 * active, and UpdateStep unequips the slot once the timer finishes. Starting and ending both
 * notify the global effects manager, which recomputes its totals from all active slots.
 */
using System.Collections.Generic;
using UnityEngine;
using AlleTro.Analytics;

/// <summary>
/// Global timed booster slot component
/// </summary>
public class GlobalTimedBoosterSlot : IEquipmentSlot
{
    WarehouseItemType currentBooster;
    public TimeObject BoosterTimer;

    public bool IsActive;

    public GlobalTimedBoosterSlot()
    {
        // A new slot starts with a timer whose start and end are both now, the same state that
        // Clear restores.
        BoosterTimer = new TimeObject(TimeManager.Now, TimeManager.Now);
    }

    public bool CanEquip(WarehouseItemType itemType)
    {
        return GlobalBoosterDefinition.IsItemTimedBooster(itemType);
    }

    public bool EquipItem(WarehouseItemType itemType)
    {
        // CanBeUsed is false while the slot is active, so the equipped booster cannot be swapped
        // until its timer ends and the slot is unequipped.
        if (!CanEquip(itemType) || !CanBeUsed())
            return false;

        currentBooster = itemType;
        return true;
    }

    public bool ActivateItem()
    {
        if (!HasEquipment())
            return false;

        Warehouse.PlayerWarehouse.RemoveItem(currentBooster, 1);
       
        float duration = GlobalBoosterDefinition.GetTimedBoosterDuration(currentBooster);
        BoosterTimer.InitTimer(TimeManager.Now, TimeManager.GetFutureDateTime(duration));
        // IsActive must be set before BoosterStarted, because the recomputation only counts active
        // slots.
        IsActive = true;

        HospitalGlobalEffects.Instance.BoosterStarted(currentBooster);
        
        var boosterString = currentBooster.ToString();
        AnalyticsManager.SendOnlineAnalytics("GlobalBoosterTimedStarted", AnalyticsManager.CreateGlobalBoosterUsedDictionary(boosterString));
        
        var warehouseItemParams = EventDefinitions.GetWarehouseItemParams(new Dictionary<WarehouseItemType, int>{ { currentBooster, 1 } });
        var analyticsParams = EventDefinitions.CreatePurchaseParams("Boosters", "TimedGlobalBoosterUsed", currentBooster.ToString(), warehouseItemParams);
        AnalyticsManager.SendAlleTroBalanceChangeEvent(analyticsParams);
        return true;
    }

    public void Clear()
    {
        // Collapses the timer to end now before unequipping, because UnequipItem does nothing
        // while the timer has not finished.
        BoosterTimer.InitTimer(TimeManager.Now, TimeManager.Now);
        UnequipItem();
    }

    public void UpdateStep()
    {
        if (IsActive)
        {
            if (BoosterTimer.HasFinished)
            {
                UnequipItem();
            }
        }
    }
    
    public void EquipmentUsed()
    {
        // No action needed for consumable usage
    }

    public WarehouseItemType GetCurrentEquipment()
    {
        return currentBooster;
    }

    public EquipmentSlotType GetSlotType()
    {
        return EquipmentSlotType.GlobalBooster;
    }

    public bool HasEquipment()
    {
        return currentBooster != WarehouseItemType.NONE;
    }

    public void Init(EquipmentSlotType slotType)
    {
     
    }

    public bool CanBeUsed()
    {
        return !IsActive;
    }

    public bool UnequipItem()
    {
        // Succeeds only once the timer has finished; earlier calls return false and leave the
        // booster running. IsActive is cleared before BoosterEnded so that the recomputation drops
        // this slot's effects.
        if (BoosterTimer != null && BoosterTimer.HasFinished)
        {
            WarehouseItemType previousBooster = currentBooster;
            currentBooster = WarehouseItemType.NONE;
            IsActive = false;
        
            HospitalGlobalEffects.Instance.BoosterEnded(previousBooster);
            return true;
        }
        return false;
    }

    public string GetName()
    {
        return LocalizationManager.GetText("UI_GLOBAL_TIMED_BOOSTERS_TITLE");
    }

    public int GetDurability()
    {
        return 0;
    }

    public int GetMaxDurability()
    {
        return 0;
    }

    public bool CanLoseDurability()
    {
        return false;
    }

    public void DeleteItem()
    {
        // Nothing...
    }

    public bool IsBrokenDown()
    {
        return false;
    }

    public void SetDurability(int value)
    {
        // Nothing...
    }
}
