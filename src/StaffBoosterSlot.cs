/*
 * Applies a staff booster item to one bound staff member at the moment it is equipped, raising
 * energy and happiness and taking one unit from the warehouse. Init(Staff) binds the target.
 * EquipItem works out the bonus, applies it, plays feedback and reports the use to quests and
 * analytics. The slot never stores an item, so its storage, durability and unequip members are
 * inert.
 */
using System.Collections.Generic;
using UnityEngine;
using AlleTro.Analytics;

public class StaffBoosterSlot : IEquipmentSlot
{
    private Staff staff;

    public StaffBoosterSlot() {}

    public Staff GetStaff()
    {
        return staff;
    }

    /// <summary>
    /// Binds the staff member that EquipItem acts on; the interface overload
    /// Init(EquipmentSlotType) leaves it unset.
    /// </summary>
    public void Init(Staff staff)
    {
        this.staff = staff;
    }

    public bool CanBeUsed()
    {
        return staff != null;
    }

    public bool CanEquip(WarehouseItemType itemType)
    {
        return WarehouseItemDefinition.IsItemStaffBoost(itemType);
    }

    public bool CanLoseDurability()
    {
        return false;
    }

    public void DeleteItem()
    {
        
    }

    /// <summary>
    /// Unlike the patient slot, this checks only the item kind, and every accepted booster raises
    /// the values, so the positive effect and sound are always used.
    /// </summary>
    public bool EquipItem(WarehouseItemType itemType)
    {
        if (!CanEquip(itemType))
        {
            return false;
        }
        
        // This maximum is passed to GetStaffEnergyBonus: total stamina for most staff, or maximum
        // supplies when the staff member is a Handyman.
        int maxEnergy = staff.GetTotalStamina();
        
        Handyman handyman = staff as Handyman;
        if (handyman != null)
        {
            // Handyman uses supplies instead of stamina
            maxEnergy = handyman.GetMaxSupplies();            
        }
        
        float energyValuePerUse = WarehouseItemDefinition.GetStaffEnergyBonus(itemType, maxEnergy);
        float happinessValuePerUse = WarehouseItemDefinition.GetStaffHappinessBonus(itemType);
        
        staff.CurrentEnergy += energyValuePerUse;
        staff.Happiness += happinessValuePerUse;
        VFXManager.Instance.CreateWorldParticles(staff.Position + new Vector3(0, 0.5f, 0), WorldVFXType.PatientBoosterPositive);
        
        // Handyman uses supplies instead of stamina
        if (handyman != null)
        {
            // A Handyman gets the same amount twice, once as CurrentEnergy above and once here as
            // Supplies.
            handyman.Supplies += energyValuePerUse;
        }
        
        AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.PatientGivenCure);

        // Decrement Item from Inventory
        Warehouse.PlayerWarehouse.RemoveItem(itemType, 1);

        // Update Quests
        QuestManager.ItemEquipped(GetSlotType());
        
        // Generate purchase analytics params to log
        string[] itemParams = EventDefinitions
            .GetWarehouseItemParams(new Dictionary<WarehouseItemType, int>() { { itemType, 1 } });
        Dictionary<string, Dictionary<string, string>> paramsDict = 
            EventDefinitions.CreatePurchaseParams(
                "Staff", 
                "StaffGivenBooster",
                staff.PersonType.ToString(), 
                itemParams);
        AnalyticsManager.SendAlleTroBalanceChangeEvent(paramsDict);

        return true;
    }

    public void EquipmentUsed()
    {
        
    }

    /// <summary>
    /// Staff Boosters don't store the equipment
    /// because they dont need anything else done.
    /// </summary>
    public WarehouseItemType GetCurrentEquipment()
    {
        return WarehouseItemType.NONE;
    }

    public int GetDurability()
    {
        return 0;
    }

    public int GetMaxDurability()
    {
        return 0;
    }

    public EquipmentSlotType GetSlotType()
    {
        return EquipmentSlotType.StaffBooster;
    }

    public bool HasEquipment()
    {
        return false;
    }

    public void Init(EquipmentSlotType slotType)
    {
        
    }

    public bool IsBrokenDown()
    {
        return false;
    }

    public void SetDurability(int value)
    {
        
    }

    /// <summary>
    /// Returns false because there is never a stored item to put back in the warehouse.
    /// </summary>
    public bool UnequipItem()
    {
        return false;
    }
    
    public string GetName()
    {
        // Will never be shown in UI        
        return LocalizationManager.GetText("WAREHOUSE_DEF_CATEGORY_BOOSTER_PLURAL"); 
    }
}
