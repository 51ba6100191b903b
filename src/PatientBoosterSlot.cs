/*
 * Applies a patient booster item to one bound patient at the moment it is equipped, instead of
 * holding the item as an equipment slot does. Init(Patient) binds the patient. EquipItem then
 * checks the item kind and the binding, and raises health and happiness when the patient's illness
 * accepts the item as a cure, or lowers them otherwise. It then takes one unit from the warehouse
 * and reports the use to quests and analytics. The interface's storage, durability and unequip
 * members are inert here.
 */
using System.Collections.Generic;
using UnityEngine;
using AlleTro.Analytics;

public class PatientBoosterSlot : IEquipmentSlot
{
    private Patient patient;

    public PatientBoosterSlot() {}

    public Patient GetPatient()
    {
        return patient;
    }

    /// <summary>
    /// This overload is what binds the patient. The interface's Init(EquipmentSlotType) below does
    /// nothing, so a slot set up only through that one keeps CanBeUsed false and refuses every
    /// item.
    /// </summary>
    public void Init(Patient patient)
    {
        this.patient = patient;
    }

    public bool CanBeUsed()
    {
        return patient != null;
    }

    public bool CanEquip(WarehouseItemType itemType)
    {
        return WarehouseItemDefinition.IsItemPatientBoost(itemType);
    }

    public bool CanLoseDurability()
    {
        return false;
    }

    public void DeleteItem()
    {
        
    }

    /// <summary>
    /// Returns false without touching the patient or the inventory when the item is not a patient
    /// booster or no patient is bound; otherwise it returns true.
    /// </summary>
    public bool EquipItem(WarehouseItemType itemType)
    {
        if (!CanEquip(itemType))
        {
            return false;
        }

        if (!CanBeUsed())
        {
            return false;
        }

        // is it the patient item
        bool usedItemCuredPatient = patient.Illness.IsCureEffective(itemType);

        // Both branches use the same bonus magnitudes and only the sign differs: with a health
        // bonus of 10, an effective cure adds 10 health and any other booster subtracts 10.
        int healthValuePerUse = WarehouseItemDefinition.GetPatientHealthBonus(itemType);
        int happinessValuePerUse = WarehouseItemDefinition.GetPatientHappinessBonus(itemType);

        // To see if we will text up + or -
        if (usedItemCuredPatient)
        {
            patient.Happiness += happinessValuePerUse;
            patient.Health += healthValuePerUse;
            VFXManager.Instance.CreateWorldParticles(patient.Position + new Vector3(0, 0.5f, 0), WorldVFXType.PatientBoosterPositive);
        }
        else
        {
            patient.Happiness -= happinessValuePerUse;
            patient.Health -= healthValuePerUse;
            VFXManager.Instance.CreateWorldParticles(patient.Position + new Vector3(0, 0.5f, 0), WorldVFXType.PatientBoosterNegative);
        }
        
        AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.PatientGivenCure);

        // Decrement Item from Inventory
        Warehouse.PlayerWarehouse.RemoveItem(itemType, 1);

        // Update Quests
        QuestManager.ItemEquipped(GetSlotType());
        
        // Generate purchase analytics params to log
        string[] itemParams = EventDefinitions.GetWarehouseItemParams(new Dictionary<WarehouseItemType, int>() { { itemType, 1 } });
        Dictionary<string, Dictionary<string, string>> paramsDict = 
            EventDefinitions.CreatePurchaseParams(
                "Patient", 
                "PatientGivenBooster",
                patient.PatientClass.ToString(), 
                itemParams);
        AnalyticsManager.SendAlleTroBalanceChangeEvent(paramsDict);
        
        return true;
    }

    public void EquipmentUsed()
    {
        
    }

    /// <summary>
    /// Patient Boosters don't store the equipment
    /// because we need to control how they affect a patient on equip.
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
        return EquipmentSlotType.PatientBooster;
    }

    /// <summary>
    /// Always false, since the booster is consumed on equip and never stored. For the same reason
    /// UnequipItem has nothing to give back and reports false.
    /// </summary>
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
