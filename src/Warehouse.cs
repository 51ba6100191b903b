using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's stock of items. Items sit in storage slots, one stack of a type per slot; what does
/// not fit goes to the overflow, where the player chooses what to keep before more can be stored.
/// Overflow items still count as stock. Production makes new items in timed slots.
/// </summary>
public class Warehouse
{
    private static Warehouse playerWarehouse;

    /// <summary>
    /// Created on first use; InitPlayerWarehouse replaces it with an empty one.
    /// </summary>
    public static Warehouse PlayerWarehouse
    {
        get
        {
            if (playerWarehouse == null)
            {
                playerWarehouse = new Warehouse();
            }
            return playerWarehouse;
        }
    }

    /// <summary>
    /// Starts the player's warehouse empty, as before a hospital is loaded into it.
    /// </summary>
    public static void InitPlayerWarehouse()
    {
        playerWarehouse = new Warehouse();
    }

    public List<WarehouseStorageSlot> StorageSlots;
    public List<WarehouseStorageSlot> OverflowSlots;
    public WarehouseProductionComponent Production;

    public Warehouse()
    {
        StorageSlots = new List<WarehouseStorageSlot>();
        for (int i = 0; i < GalvoviaSettings.InitialWarehouseStorageSlots; i++)
        {
            CreateNewStorageSlot();
        }
        OverflowSlots = new List<WarehouseStorageSlot>();
        Production = new WarehouseProductionComponent(WarehouseProductionType.Regular, GalvoviaSettings.InitialWarehouseProductionSlots,
            GalvoviaSettings.MaxWarehouseProductionSlots, GalvoviaSettings.WarehouseProductionSlotUnlockCosts);
    }

    #region Stock

    public int GetItemStocks(WarehouseItemType itemType)
    {
        if (itemType == WarehouseItemType.NONE)
        {
            return 0;
        }
        return CountItems(StorageSlots, itemType) + CountItems(OverflowSlots, itemType);
    }

    private static int CountItems(List<WarehouseStorageSlot> slots, WarehouseItemType itemType)
    {
        int count = 0;
        for (int i = 0; i < slots.Count; i++)
        {
            if (!slots[i].IsEmpty && slots[i].ItemType == itemType)
            {
                count += slots[i].Count;
            }
        }
        return count;
    }

    /// <summary>
    /// True when every item of the dictionary is stocked in at least the given amount.
    /// </summary>
    public bool ItemStockCheck(Dictionary<WarehouseItemType, int> items)
    {
        if (items == null)
        {
            return true;
        }
        foreach (KeyValuePair<WarehouseItemType, int> item in items)
        {
            if (GetItemStocks(item.Key) < item.Value)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// How many more items of this type the storage slots can take.
    /// </summary>
    public int GetRemainingSpace(WarehouseItemType itemType)
    {
        long space = 0;
        for (int i = 0; i < StorageSlots.Count; i++)
        {
            space += StorageSlots[i].GetRemainingSpace(itemType);
        }
        return (int)Math.Min(space, int.MaxValue);
    }

    public bool CanAddItem(WarehouseItemType itemType, int count)
    {
        return itemType != WarehouseItemType.NONE && GetRemainingSpace(itemType) >= count;
    }

    /// <summary>
    /// Fills stacks of the same type first, then empty slots; the rest goes to the overflow.
    /// </summary>
    public void AddItem(WarehouseItemType itemType, int count)
    {
        if (itemType == WarehouseItemType.NONE || count <= 0)
        {
            return;
        }

        int remaining = count;
        for (int i = 0; i < StorageSlots.Count && remaining > 0; i++)
        {
            if (!StorageSlots[i].IsEmpty && StorageSlots[i].ItemType == itemType)
            {
                remaining -= StorageSlots[i].AddItem(itemType, remaining);
            }
        }
        for (int i = 0; i < StorageSlots.Count && remaining > 0; i++)
        {
            if (StorageSlots[i].IsEmpty)
            {
                remaining -= StorageSlots[i].AddItem(itemType, remaining);
            }
        }
        if (remaining > 0)
        {
            AddToOverflow(itemType, remaining);
        }
    }

    public void AddItems(Dictionary<WarehouseItemType, int> items)
    {
        if (items == null)
        {
            return;
        }
        foreach (KeyValuePair<WarehouseItemType, int> item in items)
        {
            AddItem(item.Key, item.Value);
        }
    }

    /// <summary>
    /// Takes from the overflow first, then from storage. Returns false if fewer were stocked; those
    /// that were are still removed.
    /// </summary>
    public bool RemoveItem(WarehouseItemType itemType, int count)
    {
        int remaining = count;
        remaining -= RemoveFromSlots(OverflowSlots, itemType, remaining);
        remaining -= RemoveFromSlots(StorageSlots, itemType, remaining);
        OverflowSlots.RemoveAll(slot => slot.IsEmpty);
        return remaining <= 0;
    }

    private static int RemoveFromSlots(List<WarehouseStorageSlot> slots, WarehouseItemType itemType, int count)
    {
        int removed = 0;
        for (int i = slots.Count - 1; i >= 0 && removed < count; i--)
        {
            if (!slots[i].IsEmpty && slots[i].ItemType == itemType)
            {
                removed += slots[i].RemoveItem(count - removed);
            }
        }
        return removed;
    }

    public void RemoveItems(Dictionary<WarehouseItemType, int> items)
    {
        if (items == null)
        {
            return;
        }
        foreach (KeyValuePair<WarehouseItemType, int> item in items)
        {
            RemoveItem(item.Key, item.Value);
        }
    }

    /// <summary>
    /// Stocked items that the slot accepts.
    /// </summary>
    public HashSet<WarehouseItemType> GetSlotEquippableItems(IEquipmentSlot slot)
    {
        HashSet<WarehouseItemType> items = new HashSet<WarehouseItemType>();
        if (slot == null)
        {
            return items;
        }
        AddEquippableItems(StorageSlots, slot, items);
        AddEquippableItems(OverflowSlots, slot, items);
        return items;
    }

    private static void AddEquippableItems(List<WarehouseStorageSlot> slots, IEquipmentSlot slot, HashSet<WarehouseItemType> items)
    {
        for (int i = 0; i < slots.Count; i++)
        {
            if (!slots[i].IsEmpty && slot.CanEquip(slots[i].ItemType))
            {
                items.Add(slots[i].ItemType);
            }
        }
    }

    #endregion

    #region Storage slots

    public void CreateNewStorageSlot()
    {
        StorageSlots.Add(new WarehouseStorageSlot());
    }

    public bool CanUnlockNewStorageSlot()
    {
        return StorageSlots.Count < GalvoviaSettings.MaxWarehouseStorageSlots;
    }

    /// <summary>
    /// Diamonds for the next slot: the base price grows by StorageSlotPriceMod with every slot
    /// bought, e.g. 2, 3, 5, 7 with the settings' 2 and 1.5.
    /// </summary>
    public int GetStorageSlotUnlockPrice()
    {
        int slotsBought = Mathf.Max(0, StorageSlots.Count - GalvoviaSettings.InitialWarehouseStorageSlots);
        return Mathf.RoundToInt(GalvoviaSettings.BaseStorageSlotPrice * Mathf.Pow(GalvoviaSettings.StorageSlotPriceMod, slotsBought));
    }

    public bool TryUnlockNewStorageSlot()
    {
        if (!CanUnlockNewStorageSlot())
        {
            return false;
        }

        int price = GetStorageSlotUnlockPrice();
        if (!PlayerProfile.CurrentPlayer.Pay(price, Currency.Premium))
        {
            if (!GalvoviaSettings.IsTesting)
            {
                GenericAdvisorDialog.Instance.ShowMissingCurrencyDialog(Currency.Premium);
            }
            return false;
        }

        CreateNewStorageSlot();
        if (!GalvoviaSettings.IsTesting)
        {
            UIController.Instance.PlayerReceivedPremiumMoney(-price);
        }
        AnalyticsManager.SendOnlineAnalytics(AnalyticsManager.WarehouseStorageSlotUnlockedEvent,
            AnalyticsManager.DiamondCostAndSlotIndexDictionary(price, StorageSlots.Count - 1));
        return true;
    }

    /// <summary>
    /// Empty slots go last; stocked slots are ordered by item type.
    /// </summary>
    public void SortStorage()
    {
        StorageSlots.Sort((slot1, slot2) =>
        {
            if (slot1.IsEmpty != slot2.IsEmpty)
            {
                return slot1.IsEmpty ? 1 : -1;
            }
            if (slot1.IsEmpty)
            {
                return 0;
            }
            int typeCompare = ((int)slot1.ItemType).CompareTo((int)slot2.ItemType);
            return typeCompare != 0 ? typeCompare : slot2.Count.CompareTo(slot1.Count);
        });
    }

    #endregion

    #region Overflow

    public bool ShouldShowOverflowDialog()
    {
        return OverflowSlots.Count > 0;
    }

    private void AddToOverflow(WarehouseItemType itemType, int count)
    {
        for (int i = 0; i < OverflowSlots.Count; i++)
        {
            if (OverflowSlots[i].ItemType == itemType)
            {
                OverflowSlots[i].Count += count;
                return;
            }
        }

        WarehouseStorageSlot slot = new WarehouseStorageSlot();
        slot.ItemType = itemType;
        slot.Count = count;
        OverflowSlots.Add(slot);
    }

    /// <summary>
    /// Moves overflow items into storage wherever they now fit, oldest overflow first.
    /// </summary>
    public void TryToStoreOverflow()
    {
        for (int i = 0; i < OverflowSlots.Count; i++)
        {
            WarehouseStorageSlot overflowSlot = OverflowSlots[i];
            int fitting = Mathf.Min(overflowSlot.Count, GetRemainingSpace(overflowSlot.ItemType));
            if (fitting > 0)
            {
                WarehouseItemType itemType = overflowSlot.ItemType;
                overflowSlot.RemoveItem(fitting);
                AddItem(itemType, fitting);
            }
        }
        OverflowSlots.RemoveAll(slot => slot.IsEmpty);
    }

    /// <summary>
    /// Marks a stored stack to be thrown away: it moves to the end of the overflow and the space it
    /// frees takes in the earlier overflow items.
    /// </summary>
    public bool AddSlotToOverflow(WarehouseStorageSlot slot)
    {
        if (slot == null || slot.IsEmpty || !StorageSlots.Contains(slot))
        {
            return false;
        }

        WarehouseStorageSlot overflowSlot = new WarehouseStorageSlot();
        overflowSlot.ItemType = slot.ItemType;
        overflowSlot.Count = slot.Count;
        slot.Clear();
        OverflowSlots.Add(overflowSlot);

        TryToStoreOverflow();
        return true;
    }

    /// <summary>
    /// Puts an overflow stack back into storage if all of it fits.
    /// </summary>
    public bool RemoveSlotFromOverflow(WarehouseStorageSlot slot)
    {
        if (slot == null || !OverflowSlots.Contains(slot))
        {
            return false;
        }
        if (slot.IsEmpty)
        {
            OverflowSlots.Remove(slot);
            return true;
        }
        if (!CanAddItem(slot.ItemType, slot.Count))
        {
            return false;
        }

        OverflowSlots.Remove(slot);
        AddItem(slot.ItemType, slot.Count);
        return true;
    }

    /// <summary>
    /// Throws away everything in the overflow.
    /// </summary>
    public void ClearOverflow()
    {
        OverflowSlots.Clear();
    }

    #endregion
}
