/*
 * Saves every slot of a production component as a WarehouseProductionSlotContainer, and restores
 * them by position onto a component's slot list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class WarehouseProductionContainer
{
    [JsonProperty("crafting_slots")]
    public List<WarehouseProductionSlotContainer> CraftingSlots;

    [JsonConstructor]
    public WarehouseProductionContainer() {}

    public WarehouseProductionContainer(WarehouseProductionComponent production)
    {
        CraftingSlots = new List<WarehouseProductionSlotContainer>();
        List<WarehouseProductionSlot> slots = production.ProductionSlots;
        for (int i = 0; i < slots.Count; i++)
        {
            WarehouseProductionSlotContainer container = new WarehouseProductionSlotContainer(slots[i]);
            CraftingSlots.Add(container);
        }
    }

    public void InitCrafting(WarehouseProductionComponent production)
    {
        // A container deserialized without crafting_slots restores nothing.
        if (CraftingSlots != null)
        {
            for (int i = 0; i < CraftingSlots.Count; i++)
            {
                List<WarehouseProductionSlot> slots = production.ProductionSlots;
                // The i-th saved slot initializes the i-th existing slot. When the component has
                // fewer slots, new ones are appended until the list reaches the saved count, and
                // surplus existing slots stay as they were.
                if (i < slots.Count)
                {
                    WarehouseProductionSlot slot = slots[i];
                    CraftingSlots[i].InitSlot(slot);
                }
                else
                {
                    WarehouseProductionSlot slot = new WarehouseProductionSlot();
                    slots.Add(slot);
                    CraftingSlots[i].InitSlot(slot);
                }
            }
        }
    }
}
