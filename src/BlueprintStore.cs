using System;
using System.Collections.Generic;
using AlleTro.Analytics;
using UnityEngine;

/// <summary>
/// Lazily created singleton holding the daily blueprint offer: its item price, its refresh timer
/// and whether it was bought.
/// </summary>
public class BlueprintStore
{
    // This is in case we need to port this to SavedGame, that way we wont need to change a lot
    public int PlayerLevelOnInit;
    
    public TimeObject RefreshTimer;

    public bool HasPurchasedToday;
    public Dictionary<WarehouseItemType, int> ItemPrice;

    private static BlueprintStore instance;
    public static BlueprintStore Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BlueprintStore();
            }
            return instance;
        }
    }

    public void Init()
    {
        ItemPrice = new Dictionary<WarehouseItemType, int>();
        RefreshTimer = new TimeObject(TimeManager.Now, TimeManager.Now);
        HasPurchasedToday = false;
        PlayerLevelOnInit = 0;
    }

    public void Clear()
    {
        ItemPrice = new Dictionary<WarehouseItemType, int>();
        RefreshTimer = new TimeObject(TimeManager.Now, TimeManager.Now);
        HasPurchasedToday = false;
        PlayerLevelOnInit = 0;
    }

    public void BlueprintStoreBecameUnlocked()
    {
        if (!SceneController.IsCurrentSceneGame())
        {
            return;
        }
        Refresh();
    }

    public void UpdateStep()
    {
        if (ShouldRefresh())
        {
            Refresh();
        }
    }

    private bool ShouldRefresh()
    {
        if (!SceneController.IsCurrentSceneGame())
        {
            return false;
        }
        // A null timer also counts as due, so the store repairs itself on the next update.
        return RefreshTimer == null || RefreshTimer.HasFinished;
    }
    
    private void Refresh()
    {
        // The timer must be reset before the price is built, because the price seed reads
        // RefreshTimer.EndTime.
        RefreshDailyTimer();
        PlayerLevelOnInit = PlayerProfile.CurrentPlayer.Level;
        RefreshItemPrice();
        HasPurchasedToday = false;
    }

    public void RefreshItemPrice()
    {
        float blueprintMoneyAmount = WarehouseItemDefinition.GetItemPrice(WarehouseItemType.Misc_Blueprint);
        int moneyAmount = PremiumShopManager.GetMoneyValue((PlayerLevelOnInit), Mathf.CeilToInt(blueprintMoneyAmount));

        // The seed is month + end day, so refreshes with the same pair produce the same price. For
        // example, month 3 with end day 14 and month 4 with end day 13 both give 17.
        System.Random rand = new System.Random((TimeManager.Today.Month + RefreshTimer.EndTime.Day));
        ItemPrice = GenerateItemPrice(PlayerLevelOnInit, moneyAmount, rand);
    }
    
    // Updates timer for next refresh
    private void RefreshDailyTimer()
    {
        // 43200 seconds is 12 hours between refreshes.
        float remainingTime = 43200f;
        if (RefreshTimer != null)
        {
            RefreshTimer.InitTimer(TimeManager.Now, TimeManager.GetFutureDateTime(remainingTime));
        }
        else
        {
            RefreshTimer = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(remainingTime));
        }
    }

    /// <summary>
    /// Alerts the store shouldn't be displayed if the player has no resources 
    /// to produce the entry on the generator
    /// </summary>
    public bool CanPay()
    {
        // If player doesn't have resources to buy, cant show the store
        if(!Warehouse.PlayerWarehouse.ItemStockCheck(ItemPrice))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Alerts the store shouldn't be displayed if the player has already bought the item
    /// </summary>
    public bool CanPurchase()
    {
        if (HasPurchasedToday)
        {
            return false;
        }

        bool canAddItem = Warehouse.PlayerWarehouse.GetRemainingSpace(WarehouseItemType.Misc_Blueprint) > 0;
        if(!canAddItem)
        {
            return false;
        }

        return true;
    }

    // Will consume resources to buy item
    public bool TryToPurchase()
    {
        if (!CanPurchase())
        {
            return false;
        }

        if (!CanPay())
        {
            return false;
        }

        // The price is taken before the blueprint is added. CanPurchase has already confirmed
        // there is room for it.
        Warehouse.PlayerWarehouse.RemoveItems(ItemPrice);

        //Generate purchase analytics params to log
        string[] itemsParams = EventDefinitions.GetWarehouseItemParams(ItemPrice);
        Dictionary<string, Dictionary<string, string>> paramsDict = 
            EventDefinitions.CreatePurchaseParams(
                "DailyOffer", 
                "DailyBlueprintPurchase", 
                string.Empty, 
                itemsParams);
        AnalyticsManager.SendAlleTroBalanceChangeEvent(paramsDict);

        Warehouse.PlayerWarehouse.AddItem(WarehouseItemType.Misc_Blueprint,1);
        // Only one purchase is allowed per refresh period. Refresh clears this flag.
        HasPurchasedToday = true;

        return true;
    }
    
    // try random in range some price
    public static Dictionary<WarehouseItemType, int> GenerateItemPrice(int playerLevel, int moneyAmount, System.Random rand)
    {
        Dictionary<WarehouseItemType, int> itemsAmount = new Dictionary<WarehouseItemType, int>();

        // Generate items from level bellow 
        int minAllowedItems = 3;
        int maxAllowedSpawned  = 4;

        // This works on a copy, because items are removed from the list while the price is built.
        List<WarehouseItemType> unlockedItemsByLevel = new List<WarehouseItemType>(WarehouseItemDefinition.ProducableItems);
        WarehouseItemDefinition.GetLevelUnlockedItems(unlockedItemsByLevel, playerLevel);
        
        if (unlockedItemsByLevel == null || unlockedItemsByLevel.IsEmpty())
        {
            return itemsAmount;
        }

        // Get all item prices
        List<float> allItemsPrices = new List<float>() ;
        for (int i = 0; i < unlockedItemsByLevel.Count; i++)
        {
            allItemsPrices.Add(WarehouseItemDefinition.GetItemPrice(unlockedItemsByLevel[i]));
        }

        int remainingMoney = moneyAmount;
        int totalItems = 10;

        // The loop stops at 3 distinct items, 10 total units, an exhausted list or negative money.
        while (remainingMoney >= 0 && totalItems > 0 && !allItemsPrices.IsEmpty() && itemsAmount.Keys.Count < minAllowedItems)
        {
            // Get lowest price and allocate
            int lowestIdx = allItemsPrices.Count -1;
            float lowestPrice = allItemsPrices[lowestIdx];

            // Calculate how many items is possible to buy
            int maxItemValue = (int) (remainingMoney / lowestPrice);

            // means we cant spend more
            if(maxItemValue > 0 )
            {
                int itemBlockCount = Mathf.Min(maxItemValue, maxAllowedSpawned, totalItems);
                // Next(1, n) returns 1 to n-1, or 1 when n is 1, so the count is 2 to n, and
                // always 2 for n of 1 or 2. That can exceed maxItemValue and push remainingMoney
                // below zero.
                int itemCount = 1 + rand.Next(1, itemBlockCount);
                itemsAmount[unlockedItemsByLevel[lowestIdx]] = itemCount;
                remainingMoney -= (int) (itemCount * lowestPrice);
                totalItems -= itemCount;
            }

            allItemsPrices.RemoveAt(lowestIdx);
            unlockedItemsByLevel.RemoveAt(lowestIdx);
        }

        // This can happen when we have few unlocked items
        if (itemsAmount.Keys.Count < 2)
        {
            WarehouseItemType item = WarehouseItemType.Booster_HerbalTea;
            int amount = 2;
            if (itemsAmount.ContainsKey(item))
            {
                item = WarehouseItemType.Booster_Vitamins;
            }
            itemsAmount[item] = amount;
        }

        return itemsAmount;
    }
}
