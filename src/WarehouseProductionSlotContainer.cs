/*
 * Saves a production slot's item type and end time as a Unix timestamp, and restores both onto a
 * slot.
 */
using Newtonsoft.Json;

public class WarehouseProductionSlotContainer
{
    [JsonProperty("item_type")]
    public WarehouseItemType ItemType;
    [JsonProperty("production_time")]
    public long ProductionTime;

    [JsonConstructor]
    public WarehouseProductionSlotContainer() {}

    public WarehouseProductionSlotContainer(WarehouseProductionSlot slot)
    {
        if (slot == null)
        {
            return;
        }

        ItemType = slot.ItemType;
        ProductionTime = TimeManager.DateTimeToUnixTimeStamp(slot.GetEndTime());
    }

    public void InitSlot(WarehouseProductionSlot slot)
    {
        if (slot == null)
        {
            return;
        }

        slot.ItemType = ItemType;
        // The saved absolute end time is handed back to the slot, not a remaining duration.
        slot.InitTimer(TimeManager.UnixTimeStampToDateTime(ProductionTime));
    }
}
