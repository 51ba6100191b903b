/// <summary>
/// A slot that holds one warehouse item: staff and room equipment, patient and staff boosters and
/// the global booster slots. Equipping takes the item from the player's warehouse.
/// </summary>
public interface IEquipmentSlot
{
    void Init(EquipmentSlotType slotType);
    EquipmentSlotType GetSlotType();
    string GetName();

    bool CanEquip(WarehouseItemType itemType);
    bool EquipItem(WarehouseItemType itemType);
    bool UnequipItem();
    void DeleteItem();
    bool HasEquipment();
    WarehouseItemType GetCurrentEquipment();

    bool CanBeUsed();
    void EquipmentUsed();
    bool IsBrokenDown();
    bool CanLoseDurability();
    int GetDurability();
    void SetDurability(int value);
    int GetMaxDurability();
}
