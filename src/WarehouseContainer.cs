/*
 * Saves a Warehouse's stock, production slots and storage-slot count, and restores them onto a
 * warehouse. Stock is flattened to one list entry per unit. Restoring grows storage first, then
 * adds units one at a time, then restores production slots by position and creates any slots that
 * are missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class WarehouseContainer
{
    [JsonProperty("warehouse")]
    public List<WarehouseItemType> WarehouseItems;
    [JsonProperty("production_slots")]
    public List<WarehouseProductionSlotContainer> ProductionSlots;
    [JsonProperty("storage_slots")]
    public int StorageSlots;

    [JsonConstructor]
    public WarehouseContainer() {}

    public WarehouseContainer(Warehouse warehouse)
    {
        if (warehouse == null)
        {
            return;
        }

        WarehouseItems = new List<WarehouseItemType>();
        foreach (WarehouseItemType itemType in EnumUtil.GetValues<WarehouseItemType>())
        {
            // Each unit becomes one entry, so a stock of 3 for some type adds that type three
            // times; zero or negative stock adds nothing.
            for (int i = warehouse.GetItemStocks(itemType); i > 0; i--)
            {
                WarehouseItems.Add(itemType);
            }
        }

        ProductionSlots = new List<WarehouseProductionSlotContainer>();
        List<WarehouseProductionSlot> slots = warehouse.Production.ProductionSlots;
        for (int i = 0; i < slots.Count; i++)
        {
            WarehouseProductionSlotContainer container = new WarehouseProductionSlotContainer(slots[i]);
            ProductionSlots.Add(container);
        }
        // Only the number of storage slots is kept, not their contents.
        StorageSlots = warehouse.StorageSlots.Count;
    }

    public void InitWarehouse(Warehouse warehouse)
    {
        if (warehouse == null)
        {
            return;
        }

        // Slots are only added, never removed, and growth stops at MaxWarehouseStorageSlots even
        // if more were saved.
        while (warehouse.StorageSlots.Count < StorageSlots)
        {
            if (warehouse.StorageSlots.Count >= GalvoviaSettings.MaxWarehouseStorageSlots)
            {
                break;
            }
            warehouse.CreateNewStorageSlot();
        }

        if (WarehouseItems != null)
        {
            for (int i = 0; i < WarehouseItems.Count; i++)
            {
                WarehouseItemType itemType = WarehouseItems[i];
                // Item types that have no definition are skipped instead of added.
                if (WarehouseItemDefinition.GetItemDefinition(itemType) == null)
                {
                    continue;
                }

                warehouse.AddItem(WarehouseItems[i], 1);
            }
        }

        if (ProductionSlots != null)
        {
            for (int i = 0; i < ProductionSlots.Count; i++)
            {
                // Saved slots map onto existing slots by index. Extra saved slots get new slots
                // appended, and existing slots beyond the saved count are left untouched.
                List<WarehouseProductionSlot> slots = warehouse.Production.ProductionSlots;
                if (i < slots.Count)
                {
                    WarehouseProductionSlot slot = slots[i];
                    ProductionSlots[i].InitSlot(slot);
                }
                else
                {
                    WarehouseProductionSlot slot = new WarehouseProductionSlot();
                    slots.Add(slot);
                    ProductionSlots[i].InitSlot(slot);
                }
            }
        }
    }
}
