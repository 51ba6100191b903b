using UnityEngine;

/// <summary>
/// One storage place of the warehouse, holding a stack of a single item type. With
/// UnlimitedStorageSlotCapacity a stack has no size limit; otherwise it holds
/// PlayerWarehousePackageSize items.
/// </summary>
public class WarehouseStorageSlot
{
    public WarehouseItemType ItemType;
    public int Count;

    public WarehouseStorageSlot()
    {
        ItemType = WarehouseItemType.NONE;
        Count = 0;
    }

    public bool IsEmpty
    {
        get { return ItemType == WarehouseItemType.NONE || Count <= 0; }
    }

    public static int Capacity
    {
        get { return GalvoviaSettings.UnlimitedStorageSlotCapacity ? int.MaxValue : GalvoviaSettings.PlayerWarehousePackageSize; }
    }

    /// <summary>
    /// How many more items of this type fit: a full stack for an empty slot, none for a slot of
    /// another type.
    /// </summary>
    public int GetRemainingSpace(WarehouseItemType itemType)
    {
        if (IsEmpty)
        {
            return Capacity;
        }
        if (ItemType != itemType)
        {
            return 0;
        }
        return Capacity - Count;
    }

    /// <summary>
    /// Adds what fits and returns how many were added.
    /// </summary>
    public int AddItem(WarehouseItemType itemType, int count)
    {
        int added = Mathf.Min(count, GetRemainingSpace(itemType));
        if (added <= 0)
        {
            return 0;
        }
        if (IsEmpty)
        {
            ItemType = itemType;
            Count = 0;
        }
        Count += added;
        return added;
    }

    /// <summary>
    /// Removes up to count items and returns how many were removed; an emptied slot forgets its
    /// type.
    /// </summary>
    public int RemoveItem(int count)
    {
        int removed = Mathf.Clamp(count, 0, Count);
        Count -= removed;
        if (Count <= 0)
        {
            Clear();
        }
        return removed;
    }

    public void Clear()
    {
        ItemType = WarehouseItemType.NONE;
        Count = 0;
    }
}
