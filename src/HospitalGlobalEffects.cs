using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hospital Global Effects. For now this handles just booster slots and activation. 
/// </summary>
public class HospitalGlobalEffects 
{
    /// <summary>
    /// Singleton instance for global access
    /// </summary>
    private static HospitalGlobalEffects instance;
    
    /// <summary>
    /// Equipment slots components
    /// </summary>
    public GlobalBoosterSlotComponent TimedBoosterSlots;
    public GlobalInstantBoosterSlot InstantBoosterSlot;
    
    /// <summary>
    /// Global instance access
    /// </summary>
    public static HospitalGlobalEffects Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HospitalGlobalEffects();
            }
            return instance;
        }
    }
    
    public HospitalGlobalEffects()
    {
        // The game starts with one timed slot, which matches StartingBoosterSlots.
        TimedBoosterSlots = new GlobalBoosterSlotComponent(1);
        InstantBoosterSlot = new GlobalInstantBoosterSlot();
    }

    /// <summary>
    /// Clear all effects and reset commutative totals...
    /// </summary>
    public void Clear()
    {
        // Clearing the slots ends each booster through BoosterEnded, so the totals are rebuilt and
        // this needs no separate reset.
        TimedBoosterSlots.Clear();
    }

    /// <summary>
    /// Reset all commutative effect totals to base values
    /// </summary>
    private void ResetGlobalEffects()
    {
        PatientHealthBoost = 0f;
        PatientHappinessBoost = 0f;
        PatientHappinessLossBlocked = false;
        StaffEnergyLossBlocked = false;
    }

    /// <summary>
    /// Commutative effects of all active booster effects.
    /// </summary>
    public float PatientHealthBoost { get; private set; }
    public float PatientHappinessBoost { get; private set; }
    public bool PatientHappinessLossBlocked { get; private set; }   
    public bool StaffEnergyLossBlocked { get; private set; }
   
    /// <summary>
    /// Update global effects to check for timers... 
    /// </summary>
    public void UpdateStep() 
    {
        TimedBoosterSlots.UpdateStep();
    }    

    public bool isInstantBoosterUnlocked()
    {
        // Instant boosters unlock at player level 12 and timed boosters at level 15.
        return PlayerProfile.CurrentPlayer.Level >= 12;
    }

    public bool isTimedBoosterUnlocked()
    {
        return PlayerProfile.CurrentPlayer.Level >= 15;
    }

    #region Booster Effect Management...

    /// <summary>
    /// Start a booster effect (i.e. by launching a booster from timed slot)
    /// </summary>
    /// <param name="boosterType"></param>
    public void BoosterStarted(WarehouseItemType boosterType)
    {
        // The argument is not used; totals are always rebuilt from every active slot, so start and
        // end follow the same path.
        UpdateActiveGlobalEffects();
    }   

    /// <summary>
    /// Stop a booster effect (i.e. by timer or player manually removing in UI)
    /// </summary>
    /// <param name="boosterType"></param>
    public void BoosterEnded(WarehouseItemType boosterType)
    {
        UpdateActiveGlobalEffects();
    }

    /// <summary>
    /// Call to update effects when a booster is started... 
    /// </summary>
    public void UpdateActiveGlobalEffects()
    {
        // Reset commutative values
        ResetGlobalEffects();
        
        // Go through all active boosters...
        for (int i = 0; i < TimedBoosterSlots.BoosterSlots.Count; i++)
        {
            var boosterSlot = TimedBoosterSlots.BoosterSlots[i];
            if (!boosterSlot.IsActive) 
                continue;

            var effects = GlobalBoosterDefinition.GetBoosterEffects(boosterSlot.GetCurrentEquipment());
            if (effects == null)
                continue;
            
            // Add the commutative effect values and update flags...
            if (effects.PatientHealthTimedBoost > 0)
            {
                PatientHealthBoost += effects.PatientHealthTimedBoost;
            }

            if (effects.PatientHappinessTimedBoost > 0)
            {
                PatientHappinessBoost += effects.PatientHappinessTimedBoost;
            }
            
            if (effects.BlockPatientHappinessLoss)
            {
                PatientHappinessLossBlocked = true;
            }

            if (effects.BlockStaffEnergyLoss)
            {
                StaffEnergyLossBlocked = true;   
            }          
        }        
    }
    #endregion
    
    /// <summary>
    /// Apply an instant booster effect
    /// </summary>
    /// <param name="boosterType"></param>
    public void ApplyInstantBooster(WarehouseItemType boosterType)
    {
        // NONE has no definition; the check skips the lookups even though they would return zero
        // anyway.
        if (boosterType == WarehouseItemType.NONE) return;
        
        float healthBoost = GlobalBoosterDefinition.GetPatientInstantHealthBoost(boosterType);
        float happinessBoost = GlobalBoosterDefinition.GetPatientInstantHappinessBoost(boosterType);
        
        var targetPatients = GetInstantBoosterTargetedPatients(boosterType);
        ApplyBoostToPatients(targetPatients, healthBoost, happinessBoost);
    }

    /// <summary>
    /// Get patients that match the illness types for an instant booster
    /// </summary>
    /// <param name="boosterType"></param>
    /// <returns></returns>
    public List<Patient> GetInstantBoosterTargetedPatients(WarehouseItemType boosterType)
    {
        List<IllnessType> targetIllnesses = GlobalBoosterDefinition.GetInstantBoosterIllnesses(boosterType);
        List<Patient> targetPatients = new List<Patient>();
    
        if (targetIllnesses != null)
        {
            for (int i = 0; i < targetIllnesses.Count; i++)
            {
                // A patient with two target illnesses is listed only once and so boosted once.
                foreach (Patient patient in PersonManager.GetPatientsWithIllness(targetIllnesses[i]))
                {
                    if (!targetPatients.Contains(patient))
                        targetPatients.Add(patient);
                }
            }
        }
    
        // Remove VIP patients from the list - VIPs are immune to booster effects
        for (int i = targetPatients.Count - 1; i >= 0; i--)
        {
            if (targetPatients[i].PatientClass == PatientClass.Vip)
            {
                targetPatients.RemoveAt(i);
            }
        }
    
        return targetPatients;
    }

    /// <summary>
    /// Apply health and happiness boosts to a list of patients
    /// </summary>
    /// <param name="patients">Patients to boost</param>
    /// <param name="healthBoost">Health boost amount</param>
    /// <param name="happinessBoost">Happiness boost amount</param>
    private void ApplyBoostToPatients(List<Patient> patients, float healthBoost, float happinessBoost)
    {
        // Returns early when the list is empty or both boosts are zero, so timed boosters given
        // here produce no particle effects.
        if (patients == null || patients.Count == 0 || (healthBoost == 0f && happinessBoost == 0f))
            return;

        for (int i = 0; i < patients.Count; i++)
        {
            Patient patient = patients[i];
            if (patient != null)
            {
                // The value is added with no clamp here; any limit depends on the Patient setters.
                patient.Health += healthBoost;
                patient.Happiness += happinessBoost;
                
                // Spawn VFX for patients that were successfully boosted
                VFXManager.Instance.CreateWorldParticles(patient.Position + new Vector3(0, 0.5f, 0), WorldVFXType.PatientBoosterPositive);
            }
        }
    }
}
