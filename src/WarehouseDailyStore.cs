using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily store of the warehouse shop: DailyStoreItems offers, each an item type with a count,
/// bought once per day. Offer 0 is a pack of blueprints; the rest are supplies unlocked at the
/// player's level. The offers are rolled again when the refresh timer ends.
/// </summary>
public class WarehouseDailyStore
{
    private static WarehouseDailyStore instance;
    public static WarehouseDailyStore Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WarehouseDailyStore();
            }
            return instance;
        }
    }

    public WarehouseItemType[] ItemsForSale;
    public int[] ItemCounts;
    /// <summary>
    /// Indexes of the offers bought since the last refresh.
    /// </summary>
    public HashSet<int> PurchasedItems;
    public TimeObject StoreRefreshTimer;

    public WarehouseDailyStore()
    {
        Clear();
    }

    /// <summary>
    /// No offers and a finished timer, so the next update in the game scene rolls new ones.
    /// </summary>
    public void Clear()
    {
        ItemsForSale = new WarehouseItemType[GalvoviaSettings.DailyStoreItems];
        ItemCounts = new int[GalvoviaSettings.DailyStoreItems];
        PurchasedItems = new HashSet<int>();
        StoreRefreshTimer = new TimeObject(TimeManager.Now, TimeManager.Now);
    }

    public void UpdateStep()
    {
        if (!SceneController.IsCurrentSceneGame())
        {
            return;
        }
        if (StoreRefreshTimer == null || StoreRefreshTimer.HasFinished)
        {
            RefreshStore();
        }
    }

    /// <summary>
    /// New offers for the player's level and a new day on the timer.
    /// </summary>
    public void RefreshStore()
    {
        StoreRefreshTimer = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(GalvoviaSettings.DailyStoreRefreshTime));
        PurchasedItems.Clear();

        for (int i = 0; i < ItemsForSale.Length; i++)
        {
            ItemsForSale[i] = WarehouseItemType.NONE;
            ItemCounts[i] = 0;
        }

        int index = 0;
        if (Random.value < GalvoviaSettings.DailyStoreBlueprintChance)
        {
            ItemsForSale[index] = WarehouseItemType.Misc_Blueprint;
            ItemCounts[index] = GalvoviaSettings.DailyStoreBlueprintSize;
            index++;
        }

        System.Random rnd = new System.Random(Random.Range(0, int.MaxValue));
        Dictionary<WarehouseItemType, int> selection = WarehouseItemDefinition.GetRandomStoreItemsSelection(ItemsForSale.Length - index,
            GalvoviaSettings.PlayerWarehousePackageSize, PlayerProfile.CurrentPlayer.Level, rnd);
        foreach (KeyValuePair<WarehouseItemType, int> item in selection)
        {
            if (index >= ItemsForSale.Length)
            {
                break;
            }
            ItemsForSale[index] = item.Key;
            ItemCounts[index] = item.Value;
            index++;
        }
    }

    /// <summary>
    /// The item's price times the offered count, in the item's own currency.
    /// </summary>
    public int GetItemPrice(int index)
    {
        if (index < 0 || index >= ItemsForSale.Length || ItemsForSale[index] == WarehouseItemType.NONE)
        {
            return 0;
        }
        return Mathf.CeilToInt(WarehouseItemDefinition.GetItemPrice(ItemsForSale[index]) * ItemCounts[index]);
    }

    /// <summary>
    /// Buys the whole offer when it is still for sale, the warehouse has room and the player can
    /// pay.
    /// </summary>
    public bool TryToPurchase(int index)
    {
        if (index < 0 || index >= ItemsForSale.Length || PurchasedItems.Contains(index))
        {
            return false;
        }

        WarehouseItemType itemType = ItemsForSale[index];
        int count = ItemCounts[index];
        if (itemType == WarehouseItemType.NONE || count <= 0 || !Warehouse.PlayerWarehouse.CanAddItem(itemType, count))
        {
            return false;
        }

        int price = GetItemPrice(index);
        Currency currency = WarehouseItemDefinition.GetItemCurrency(itemType);
        if (!PlayerProfile.CurrentPlayer.Pay(price, currency))
        {
            return false;
        }

        Warehouse.PlayerWarehouse.AddItem(itemType, count);
        PurchasedItems.Add(index);

        if (!GalvoviaSettings.IsTesting)
        {
            UIController.Instance.PlayerReceivedMoney(-price, currency);
        }
        return true;
    }
}
