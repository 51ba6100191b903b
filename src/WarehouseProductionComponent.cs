using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of production slots: the warehouse's supply production (Regular) or one of the two
/// booster labs (InstantBoosters, TimedBoosters). Supply items cost coins to order; boosters are
/// paid with the ingredients by ResearchCraftManager. More slots are bought with diamonds.
/// </summary>
public class WarehouseProductionComponent
{
    public WarehouseProductionType ProductionType;
    public List<WarehouseProductionSlot> ProductionSlots;

    private int initialSlots;
    private int maxSlots;
    private int[] slotUnlockCosts;

    /// <summary>
    /// slotUnlockCosts holds the diamond price of each slot bought after the initial ones.
    /// </summary>
    public WarehouseProductionComponent(WarehouseProductionType productionType, int initialSlots, int maxSlots, int[] slotUnlockCosts)
    {
        ProductionType = productionType;
        this.initialSlots = initialSlots;
        this.maxSlots = maxSlots;
        this.slotUnlockCosts = slotUnlockCosts;
        ProductionSlots = new List<WarehouseProductionSlot>();
        Clear();
    }

    /// <summary>
    /// Back to the initial number of empty slots.
    /// </summary>
    public void Clear()
    {
        ProductionSlots.Clear();
        for (int i = 0; i < initialSlots; i++)
        {
            ProductionSlots.Add(new WarehouseProductionSlot());
        }
    }

    /// <summary>
    /// Null for an index past the unlocked slots.
    /// </summary>
    public WarehouseProductionSlot GetSlot(int index)
    {
        if (index < 0 || index >= ProductionSlots.Count)
        {
            return null;
        }
        return ProductionSlots[index];
    }

    public bool IsFreeProductionSlotAvailable()
    {
        return GetFreeSlot() != null;
    }

    private WarehouseProductionSlot GetFreeSlot()
    {
        for (int i = 0; i < ProductionSlots.Count; i++)
        {
            if (ProductionSlots[i].IsAvailable)
            {
                return ProductionSlots[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Whether this building makes the item at all.
    /// </summary>
    public bool CanProduceItem(WarehouseItemType itemType)
    {
        switch (ProductionType)
        {
            case WarehouseProductionType.Regular:
                return WarehouseItemDefinition.ProducableItems.Contains(itemType);
            case WarehouseProductionType.InstantBoosters:
                return GlobalBoosterDefinition.IsItemInstantBooster(itemType);
            case WarehouseProductionType.TimedBoosters:
                return GlobalBoosterDefinition.IsItemTimedBooster(itemType);
        }
        return false;
    }

    /// <summary>
    /// Starts the item in the first free slot. Supply items need the tutorial's permission, the
    /// item's level and its coin price; every item needs warehouse room for it and a free slot.
    /// </summary>
    public bool TryToProduce(WarehouseItemType itemType)
    {
        if (!CanProduceItem(itemType))
        {
            return false;
        }

        int playerLevel = PlayerProfile.CurrentPlayer.Level;
        int itemPrice = 0;
        if (ProductionType == WarehouseProductionType.Regular)
        {
            if (!TutorialActionManager.CanProduceItem(itemType) || playerLevel < WarehouseItemDefinition.GetItemProductionLevel(itemType))
            {
                return false;
            }
            itemPrice = (int)WarehouseItemDefinition.GetItemPrice(itemType);
            if (!PlayerProfile.CurrentPlayer.CanPay(itemPrice, Currency.Regular))
            {
                return false;
            }
        }
        else if (playerLevel < GetUnlockLevel())
        {
            return false;
        }

        if (!Warehouse.PlayerWarehouse.CanAddItem(itemType, 1))
        {
            return false;
        }

        WarehouseProductionSlot slot = GetFreeSlot();
        if (slot == null)
        {
            return false;
        }

        if (itemPrice > 0)
        {
            PlayerProfile.CurrentPlayer.Pay(itemPrice, Currency.Regular);
            if (!GalvoviaSettings.IsTesting)
            {
                UIController.Instance.PlayerReceivedMoney(-itemPrice);
            }
        }

        slot.StartProduction(itemType);
        TutorialActionManager.WarehouseItemProductionBegun(itemType);
        return true;
    }

    /// <summary>
    /// The player level at which the building opens.
    /// </summary>
    public int GetUnlockLevel()
    {
        switch (ProductionType)
        {
            case WarehouseProductionType.InstantBoosters:
                return GalvoviaSettings.InstantBoosterUnlockLevel;
            case WarehouseProductionType.TimedBoosters:
                return GalvoviaSettings.TimedBoosterUnlockLevel;
        }
        return 0;
    }

    public string GetName()
    {
        switch (ProductionType)
        {
            case WarehouseProductionType.InstantBoosters:
                return LocalizationManager.GetText("UI_CRAFTING_PHARMA_FACTORY_TITLE_TEXT");
            case WarehouseProductionType.TimedBoosters:
                return LocalizationManager.GetText("UI_CRAFTING_BOOSTER_LAB_TITLE_TEXT");
        }
        return LocalizationManager.GetText("UI_MEDICAL_STORE_TITLE");
    }

    public string GetDescription()
    {
        switch (ProductionType)
        {
            case WarehouseProductionType.InstantBoosters:
                return LocalizationManager.GetText("UI_CRAFTING_PHARMA_FACTORY_INFO_TEXT");
            case WarehouseProductionType.TimedBoosters:
                return LocalizationManager.GetText("UI_CRAFTING_BOOSTER_LAB_INFO_TEXT");
        }
        return LocalizationManager.GetText("UI_MEDICAL_STORE_SUPPLY_TAB_TITLE");
    }

    #region Slot unlocking

    public bool CanUnlockNewProductionSlot()
    {
        int slotsBought = ProductionSlots.Count - initialSlots;
        return ProductionSlots.Count < maxSlots && slotUnlockCosts != null && slotsBought < slotUnlockCosts.Length;
    }

    /// <summary>
    /// Diamonds for the next slot; with every slot bought, the last price.
    /// </summary>
    public int GetProductionSlotUnlockPrice()
    {
        if (slotUnlockCosts == null || slotUnlockCosts.Length == 0)
        {
            return 0;
        }
        int slotsBought = Mathf.Clamp(ProductionSlots.Count - initialSlots, 0, slotUnlockCosts.Length - 1);
        return slotUnlockCosts[slotsBought];
    }

    public bool TryUnlockNewProductionSlot()
    {
        if (!CanUnlockNewProductionSlot())
        {
            return false;
        }

        int price = GetProductionSlotUnlockPrice();
        if (!PlayerProfile.CurrentPlayer.Pay(price, Currency.Premium))
        {
            if (!GalvoviaSettings.IsTesting)
            {
                GenericAdvisorDialog.Instance.ShowMissingCurrencyDialog(Currency.Premium);
            }
            return false;
        }

        ProductionSlots.Add(new WarehouseProductionSlot());
        if (!GalvoviaSettings.IsTesting)
        {
            UIController.Instance.PlayerReceivedPremiumMoney(-price);
        }
        AnalyticsManager.SendOnlineAnalytics(GetSlotUnlockedEvent(), AnalyticsManager.DiamondCostAndSlotIndexDictionary(price, ProductionSlots.Count - 1));
        return true;
    }

    private string GetSlotUnlockedEvent()
    {
        switch (ProductionType)
        {
            case WarehouseProductionType.InstantBoosters:
                return AnalyticsManager.CraftingInstantProductionSlotUnlockedEvent;
            case WarehouseProductionType.TimedBoosters:
                return AnalyticsManager.CraftingTimedProductionSlotUnlockedEvent;
        }
        return AnalyticsManager.WarehouseProductionSlotUnlockedEvent;
    }

    #endregion
}
