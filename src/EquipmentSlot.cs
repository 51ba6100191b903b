using UnityEngine;

/// <summary>
/// The booster slot types are used by the booster slot classes, not by EquipmentSlot.
/// </summary>
public enum EquipmentSlotType { Room, Doctor, Nurse, Handyman,  BasicStaffPatient, PatientBooster, StaffBooster,
    GlobalBooster, RoomEquipment = Room }

/// <summary>
/// Generic class to hold slots types
/// </summary>
public class EquipmentSlot : IEquipmentSlot
{
    // Slots are (currently) used on Equipment, StaffBoosters, or Patient Boosters.
    // When using a Patient Booster, the Patient remains in the Booster slot, instead of becoming null (to control Item Effect on Patient) 
    // In other words, Slots that use items, do not manage the usage, but just hold the Item or the reference to the Patient/Staff.
    private EquipmentSlotType slotType;
    private WarehouseItemType itemType;
    
    // Only used for equipment -> Slot to be "broken" and have to be re-produced
    private int durability;

    /// <summary>
    /// Constructor for a default Equipment Slot. To be initialized after
    /// </summary>
    public EquipmentSlot()
    {
        itemType = WarehouseItemType.NONE;
        durability = 100;
    }
    
    public void Init(EquipmentSlotType slotType)
    {
        this.slotType = slotType;
        // Every Init restores full durability, 100.
        SetDurability(GetMaxDurability());
    }
    
    /// <summary>
    /// Used to check if a specific item can be equiped in this equipemnt slot
    /// </summary>
    public bool CanEquip(WarehouseItemType itemType)
    {
        // Null 
        if (itemType == WarehouseItemType.NONE)
        {
            return false;
        }

        // Doctor Slot
        if (slotType == EquipmentSlotType.Doctor)
        {
            return WarehouseItemDefinition.IsItemDoctorEquippable(itemType);
        }

        // Nurse Slot
        if (slotType == EquipmentSlotType.Nurse)
        {
            return WarehouseItemDefinition.IsItemNurseEquippable(itemType);
        }

        // Handyman Slot
        if (slotType == EquipmentSlotType.Handyman)
        {
            return WarehouseItemDefinition.IsItemHandymanEquippable(itemType);
        }

        // Room Slot
        if (slotType == EquipmentSlotType.Room)
        {
            return WarehouseItemDefinition.IsItemRoomEquippable(itemType);
        }

        // Booster and BasicStaffPatient slots accept nothing here.
        return false;
    }

    /// <summary>
    /// Returns the item currently held in this slot
    /// </summary>
    public WarehouseItemType GetCurrentEquipment()
    {
        return itemType;
    }
    
    /// <summary>
    /// Tries to equip item in Slot, and remove from Warehouse Inventory.
    /// If there is an equipment, it will try to unequip it first, and return false if Inventory can't fit it.
    /// </summary>
    public bool EquipItem(WarehouseItemType itemType)
    {
        // The old item goes back to the warehouse before the new one is taken, so a full warehouse
        // leaves the slot unchanged.
        if (CanEquip(itemType))
        {
            //If can fit on Inventory, unequip existing, otherwise cancel equipment
            if (!UnequipItem())
            {
                return false; 
            }
            
            this.itemType = itemType;
            // The new item is removed from stock only after the slot is set. Stock is not checked
            // here.
            Warehouse.PlayerWarehouse.RemoveItem(this.itemType, 1);
            QuestManager.ItemEquipped(this.slotType);
            
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Tries to unequip item in Slot and return false if there is not enough space in Inventory
    /// Also removes the reference to the item if there is enough space in Inventory.
    /// </summary>
    public bool UnequipItem()
    {
        //If has an equipment, try to put it back on the Inventory
        if (HasEquipment())
        {
            if (!Warehouse.PlayerWarehouse.CanAddItem(itemType, 1))
            {
                // cancel equipment, because there is no place in inventory to return slot item
                return false;
            }
            else
            {
                Warehouse.PlayerWarehouse.AddItem(this.itemType, 1);
                DeleteItem();
            }
        }
        
        // An empty slot always unequips successfully.
        return true;
    }
    
    /// <summary>
    /// Used for semi-destroyable equipment like tablets, that can go down,
    /// so they use Warehouse items but don't add them back automatically.
    /// </summary>
    public void DeleteItem()
    {
        // This clears the slot without returning the item to the warehouse.
        itemType = WarehouseItemType.NONE;
    }
    
    /// <summary>
    /// Returns if we have an item on this slot or not
    /// </summary>
    public bool HasEquipment()
    {
        return itemType != WarehouseItemType.NONE;
    }
    
    /// <summary>
    /// Getter for the Slot
    /// </summary>
    public EquipmentSlotType GetSlotType()
    {
        return slotType;
    }
    
    /// <summary>
    /// Returns if we can use the equipment and execute its activity
    /// </summary>
    public bool CanBeUsed()
    {
        // No equipment, cant use 
        if (!HasEquipment())
        {
            return false;
        }

        // If we can lose durability, then slot must not be broken
        if (CanLoseDurability())
        {
            return ! IsBrokenDown();
        }

        return true;
    }
    
    /// <summary>
    /// Returns if the equipment is broken and can't be used
    /// </summary>
    public bool IsBrokenDown()
    {
        // Slot cant break with no equipment
        if (!HasEquipment())
        {
            return false;
        }

        // Durability may go below 0. Any value at or under 0 counts as broken.
        return GetDurability() <= 0;
    }
    
    /// <summary>
    /// To call when equipment has just processed an item, and needs to lose durability
    /// </summary>
    public void EquipmentUsed()
    {
        if (CanLoseDurabilityOnUse())
        {
            // Each use subtracts GalvoviaSettings.EquipmentUseDurabilityLoss, with no lower clamp.
            int durabilityDecrementAmount = GalvoviaSettings.EquipmentUseDurabilityLoss;

            int remainingDurability = GetDurability() - durabilityDecrementAmount;
            SetDurability(remainingDurability);
        }
    }
    
    /// <summary>
    /// Returns if equipment durability goes down by normal use -> Room
    /// </summary>
    private bool CanLoseDurabilityOnUse()
    {
        if (slotType == EquipmentSlotType.Room)
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Returns if equipment durability goes down -> Room
    /// </summary>
    public bool CanLoseDurability()
    {
        if (slotType == EquipmentSlotType.Room)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Getter for Equipment durability
    /// </summary>
    public int GetDurability()
    {
        return durability;
    }

    /// <summary>
    /// Sets the equipment durability and performs any needed actions
    /// </summary>
    public void SetDurability(int value)
    {
        durability = value;
        
        if (IsBrokenDown())
        {
            
        }
    }

    /// <summary>
    /// Getter for Durability max value
    /// </summary>
    public int GetMaxDurability()
    {
        return 100;
    }

    public string GetName()
    {
        if (GetSlotType() == EquipmentSlotType.Room)
        {
            return LocalizationManager.GetText("WAREHOUSE_DEF_CATEGORY_ROOM");
        }
        
        // Not including booster slots
        return LocalizationManager.GetText("WAREHOUSE_DEF_CATEGORY_STAFF");
    }
}
