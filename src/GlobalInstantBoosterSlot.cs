using AlleTro.Analytics;

/// <summary>
/// Global instant (one-time use) booster slot component. This handles global boosters that are not activated through the use of
/// the boosters system but can be slotted and used at will. So they immediately take the units in question. 
/// 
/// Since they are one-time use, they do not have a timer associated with them. When they are used they are immediately removed from the equipment slot.
/// 
/// Example: Ginger tea used as an instant booster for all colds...
/// </summary>
public class GlobalInstantBoosterSlot : IEquipmentSlot
{
    WarehouseItemType currentBooster;
    
    public GlobalInstantBoosterSlot()
    {
        
    }

    public bool CanBeUsed()
    {
        return true;
    }

    public bool CanEquip(WarehouseItemType itemType)
    {
        // Only instant boosters fit here; timed ones go in GlobalTimedBoosterSlot.
        return GlobalBoosterDefinition.IsItemInstantBooster(itemType);
    }
    
    public bool EquipItem(WarehouseItemType itemType)
    {
        // CanBeUsed is always true, so an already equipped booster is simply replaced and never
        // consumed.
        if (!CanEquip(itemType) || !CanBeUsed())
            return false;

        currentBooster = itemType;
        return true;
    }

    /// <summary>
    /// Invoks the instant booster effects:
    /// 1) Instantly affects global illness targets...
    /// 2) Consumes the booster
    /// </summary>
    public bool ActivateBooster()
    {
        // Nothing equipped, so nothing is removed from the warehouse and no effect runs.
        if (!HasEquipment())
            return false;
        
        // Takes the name before UnequipItem resets currentBooster to NONE.
        var boosterString = currentBooster.ToString();
        
        // One item is removed before the effect is applied; this code does not check the warehouse
        // stock.
        Warehouse.PlayerWarehouse.RemoveItem(currentBooster, 1);
        HospitalGlobalEffects.Instance.ApplyInstantBooster(currentBooster);
        AnalyticsManager.SendOnlineAnalytics("GlobalBoosterInstantUsed", AnalyticsManager.CreateGlobalBoosterUsedDictionary(boosterString));
        
        var warehouseItemParams = EventDefinitions.GetWarehouseItemParams(new System.Collections.Generic.Dictionary<WarehouseItemType, int>{ { currentBooster, 1 } });
        var analyticsParams = EventDefinitions.CreatePurchaseParams("Boosters", "InstantGlobalBoosterUsed", currentBooster.ToString(), warehouseItemParams);
        AnalyticsManager.SendAlleTroBalanceChangeEvent(analyticsParams);
        
        // Runs last because the analytics calls above still read currentBooster.
        UnequipItem();
        return true;
    }

    public void Clear()
    {
        currentBooster = WarehouseItemType.NONE;
    }

    public void EquipmentUsed()
    {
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
        // No initialization needed
    }

    public bool UnequipItem()
    {
        // Boosters are auto removed after using so this isnt needed here...
        currentBooster = WarehouseItemType.NONE;
        return true;
    }

    public string GetName()
    {
        return LocalizationManager.GetText("UI_GLOBAL_INSTANT_BOOSTERS_TITLE");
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
