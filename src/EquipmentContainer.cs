/*
 * Wraps one item type for JSON; passing NONE leaves ItemType at the enum's default.
 */
using Newtonsoft.Json;

public class EquipmentContainer
{
    [JsonProperty("item_type")]
    public WarehouseItemType ItemType;

    public EquipmentContainer(WarehouseItemType itemType)
    {
        if (itemType == WarehouseItemType.NONE)
        {
            return;
        }

        ItemType = itemType;
    }
}
