/*
 * Saves a WarehouseDailyStore's offered items, their counts, its purchased entries and its refresh
 * end, and writes them back into a store's existing arrays. The constructor copies each array into
 * a list and stores the timer end as a Unix timestamp. InitDailyStore overwrites array cells in
 * place and rebuilds the refresh timer from now to that end.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class DailyStoreContainer
{
    [JsonProperty("items_for_sale")]
    public List<WarehouseItemType> ItemsForSale;
    [JsonProperty("item_counts")]
    public List<int> ItemCounts;
    [JsonProperty("purchased_items")]
    public List<int> PurchasedItems;
    [JsonProperty("refresh_time")]
    public long StoreRefreshTime;

    public DailyStoreContainer(WarehouseDailyStore store)
    {
        if (store == null)
        {
            return;
        }

        ItemsForSale = new List<WarehouseItemType>();
        if (store.ItemsForSale != null)
        {
            for (int i = 0; i < store.ItemsForSale.Length; i++)
            {
                ItemsForSale.Add(store.ItemsForSale[i]);
            }
        }

        ItemCounts = new List<int>();
        if (store.ItemCounts != null)
        {
            for (int i = 0; i < store.ItemCounts.Length; i++)
            {
                ItemCounts.Add(store.ItemCounts[i]);
            }
        }

        PurchasedItems = new List<int>();
        if (store.PurchasedItems != null)
        {
            foreach(int itemIndex in store.PurchasedItems)
            {
                PurchasedItems.Add(itemIndex);
            }
        }

        if (store.StoreRefreshTimer != null)
        {
            StoreRefreshTime = TimeManager.DateTimeToUnixTimeStamp(store.StoreRefreshTimer.EndTime);
        }
    }

    public void InitDailyStore(WarehouseDailyStore store)
    {
        if (store == null)
        {
            return;
        }

        if (store.ItemsForSale != null)
        {
            // Only the overlap is copied. With six saved items and a four-cell array, cells 0 to 3
            // are set and the last two saved items are dropped; a longer array keeps its extra
            // cells unchanged.
            for(int i = 0; i < ItemsForSale.Count && i < store.ItemsForSale.Length; i++ )
            {
                store.ItemsForSale[i] = ItemsForSale[i];
            }
        }

        if (store.PurchasedItems != null)
        {
            // Entries are appended to the store's existing purchased collection, so anything
            // already in it stays.
            for (int i = 0; i < PurchasedItems.Count; i++)
            {
                store.PurchasedItems.Add(PurchasedItems[i]);
            }
        }

        if (ItemCounts != null && store.ItemCounts != null)
        {
            for (int i = 0; i < ItemCounts.Count && i < store.ItemCounts.Length; i++)
            {
                store.ItemCounts[i] = ItemCounts[i];
            }
        }

        // The timer is always replaced; if none was saved, StoreRefreshTime is 0 and that
        // timestamp becomes the end.
        store.StoreRefreshTimer = new TimeObject(TimeManager.Now, TimeManager.UnixTimeStampToDateTime(StoreRefreshTime));
    }
}
