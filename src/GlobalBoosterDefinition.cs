/*
 * Builds a fixed catalog that maps crafted warehouse items to booster effects and answers lookups
 * against it. Each entry is one instance made by the private constructor: either an instant
 * booster, which gives a flat health and happiness amount to patients with the listed illnesses,
 * or a timed booster, which has a duration plus timed boosts or loss-blocking flags. The static
 * constructor puts every instance into a dictionary keyed by item type. All the public static
 * helpers go through GetBoosterEffects and return 0, false or null when an item is not in the
 * catalog. The slot classes and the global effects manager read these values when equipping,
 * activating and summing boosters.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Defines the effects of global boosters that contain illness+patient definitions
/// </summary>
public class GlobalBoosterDefinition
{
    /// <summary>
    /// Is this a timed or instant booster?
    /// </summary>
    public bool IsTimedBooster;
    /// <summary>
    /// The constructor always sets IsTimedBooster and IsInstantBooster as opposites, so each
    /// definition is exactly one kind. The slots use these flags to decide which items they accept.
    /// </summary>
    public bool IsInstantBooster;

    /// <summary>
    /// Timed booster properties
    /// </summary>
    public float PatientHealthTimedBoost;
    /// <summary>
    /// The global effects manager sums timed boosts across all active timed slots, so two active
    /// boosters add up. For example, immunobooster and neurostimulant together give a health boost
    /// of 0.10 + 0.15 = 0.25.
    /// </summary>
    public float PatientHappinessTimedBoost;
    public bool BlockPatientHappinessLoss;
    /// <summary>
    /// Only timed boosters get a non-zero duration, and instant boosters keep 0. A timed slot
    /// passes this value to TimeManager.GetFutureDateTime when it activates.
    /// </summary>
    public float TimedBoosterDuration;

    /// <summary>
    /// Instant booster properties
    /// </summary>
    public float PatientHealthInstantBoost;
    /// <summary>
    /// Instant amounts are added once, directly, to each targeted patient's Health and Happiness.
    /// For example, ginger tea adds 20 health and 12 happiness.
    /// </summary>
    public float PatientHappinessInstantBoost;

    /// <summary>
    /// When an active timed booster has this set, the global effects manager raises its
    /// StaffEnergyLossBlocked flag; one such booster is enough.
    /// </summary>
    public bool BlockStaffEnergyLoss;

    
    /// <summary>
    /// Illnesses targeted by this instant booster effect
    /// </summary>
    public List<IllnessType> TargetIllnesses;
    
    /// <summary>
    /// Main booster definitions mapping warehouse items to their effects
    /// </summary>
    private static Dictionary<WarehouseItemType, GlobalBoosterDefinition> boosterDefinitions;

    /// <summary>
    /// Every optional argument defaults to zero, false or null, so each catalog entry names only
    /// the effects it has. A null illness list is replaced by an empty one, so GetCureForIllness
    /// can call Contains on any definition without a null check.
    /// </summary>
    private GlobalBoosterDefinition(bool isTimed, float patientTimedHealthBoost = 0, float patientTimedHappinessBoost = 0, 
        float duration = 0, bool blocksStaffEnergyLoss = false, bool blocksPatientHappinessLoss = false, float patientInstantHealthBoost = 0, 
        float patientInstantHappinessBoost = 0, List<IllnessType> targetIllnesses = null)
    {
        IsTimedBooster = isTimed;
        IsInstantBooster = !isTimed;
        TimedBoosterDuration = duration;
        PatientHealthTimedBoost = patientTimedHealthBoost;
        PatientHappinessTimedBoost = patientTimedHappinessBoost;
        BlockStaffEnergyLoss = blocksStaffEnergyLoss;
        BlockPatientHappinessLoss = blocksPatientHappinessLoss;
        PatientHealthInstantBoost = patientInstantHealthBoost;
        PatientHappinessInstantBoost = patientInstantHappinessBoost;
        TargetIllnesses = targetIllnesses;
        if (TargetIllnesses == null)
        {
            TargetIllnesses = new List<IllnessType>();
        }
    }

    #region Boster Definitions
    /// <summary>
    /// Instant entries pass false for isTimed and give both instant amounts plus the illnesses they
    /// target. The amounts never fall down this list, from 20 health and 12 happiness here to 50
    /// and 30 for super antibiotics and calcium blockers. Entries with equal amounts differ only in
    /// their targets.
    /// </summary>
    private static readonly GlobalBoosterDefinition gingerTeaDef  = new GlobalBoosterDefinition(false, 
        patientInstantHealthBoost: 20.0f, 
        patientInstantHappinessBoost: 12.0f,
        targetIllnesses: new List<IllnessType>
        {
            IllnessType.CommonCold,
            IllnessType.Flu,
            IllnessType.SinusDisease
        });

    private static readonly GlobalBoosterDefinition vitaminComplex  = new GlobalBoosterDefinition(false,
        patientInstantHealthBoost: 25.0f,
        patientInstantHappinessBoost: 15.0f,
        targetIllnesses: new List<IllnessType>
        {
            IllnessType.HighBloodSugar,
            IllnessType.Anemia,
            IllnessType.KidneyDisease,
        });

    private static readonly GlobalBoosterDefinition corticosteroids = new GlobalBoosterDefinition(false,
        patientInstantHealthBoost: 25.0f,
        patientInstantHappinessBoost: 15.0f,
        targetIllnesses: new List<IllnessType>
        {
            IllnessType.SkinRash,
            IllnessType.Allergy,
            IllnessType.Laryngitis,
            IllnessType.CoronaryArtery
        });

    private static readonly GlobalBoosterDefinition advancedAntibiotics = new GlobalBoosterDefinition(false,
        patientInstantHealthBoost: 30.0f,
        patientInstantHappinessBoost: 20.0f,
        targetIllnesses: new List<IllnessType>
        {
            IllnessType.LungDisease,
            IllnessType.Tuberculosis,
            IllnessType.Pneumonia,
            IllnessType.PulmonaryFibrosis
        });

    private static readonly GlobalBoosterDefinition anaesthetic = new GlobalBoosterDefinition(false,
        patientInstantHealthBoost: 30.0f,
        patientInstantHappinessBoost: 20.0f,
        targetIllnesses: new List<IllnessType>
        {
            IllnessType.SprainedWrist,
            IllnessType.SprainedAnkle,
            IllnessType.FracturedRib,
            IllnessType.FracturedNose
        });

    private static readonly GlobalBoosterDefinition betaBlockers = new GlobalBoosterDefinition(false,
        patientInstantHealthBoost: 35.0f,  
        patientInstantHappinessBoost: 22.0f,
        targetIllnesses: new List<IllnessType>
        {
            IllnessType.Arrhythmia,
            IllnessType.EnlargedHeart,
            IllnessType.Atherosclerosis,
            IllnessType.HeartValveProblem
        });

    private static readonly GlobalBoosterDefinition remBooster = new GlobalBoosterDefinition(false,
        patientInstantHealthBoost: 35.0f,  
        patientInstantHappinessBoost: 22.0f,  
        targetIllnesses: new List<IllnessType>
        {
            IllnessType.Insomnia,
            IllnessType.Glaucoma,
            IllnessType.KeloidScar
        });

    private static readonly GlobalBoosterDefinition diazepam = new GlobalBoosterDefinition(false,
        patientInstantHealthBoost: 40.0f,
        patientInstantHappinessBoost: 25.0f,
        targetIllnesses: new List<IllnessType>
        {
            IllnessType.Anxiety,
            IllnessType.Paranoia,
            IllnessType.Cataract
        });

    private static readonly GlobalBoosterDefinition rehydrationElixir = new GlobalBoosterDefinition(false,
        patientInstantHealthBoost: 45.0f,
        patientInstantHappinessBoost: 30.0f,
        targetIllnesses: new List<IllnessType>
        {
            IllnessType.Intoxication,
            IllnessType.Diarrhea,
            IllnessType.Gallstones
        });

    private static readonly GlobalBoosterDefinition superAntibiotics = new GlobalBoosterDefinition(false,
        patientInstantHealthBoost: 50.0f,
        patientInstantHappinessBoost: 30.0f,
        targetIllnesses: new List<IllnessType>
        {
            IllnessType.Appendicitis,
            IllnessType.Dermatitis,
            IllnessType.SkinInfection
        });  

    private static readonly GlobalBoosterDefinition calciumBlockers = new GlobalBoosterDefinition(false,
        patientInstantHealthBoost: 50.0f,
        patientInstantHappinessBoost: 30.0f,
        targetIllnesses: new List<IllnessType>
        {
            IllnessType.Prinzmetal,
            IllnessType.Astigmatism,
            IllnessType.Thyroiditis,
            IllnessType.Thrombus
        });

    /// <summary>
    /// Timed entries have no target illnesses, so GetCureForIllness never matches them. Here the
    /// duration is 4 * 60 * 60 = 14400.
    /// </summary>
    private static readonly GlobalBoosterDefinition immunobooster = new GlobalBoosterDefinition(isTimed: true,
        patientTimedHealthBoost: 0.10f,
        duration: 4 * 60 * 60);

    /// <summary>
    /// This entry and the reinvigorating elixir only block staff energy loss; they differ in
    /// duration, 3600 against 7200.
    /// </summary>
    private static readonly GlobalBoosterDefinition caffeineExtract = new GlobalBoosterDefinition(isTimed: true, 
        blocksStaffEnergyLoss: true, 
        duration: 60*60);

    private static readonly GlobalBoosterDefinition neurostimulant = new GlobalBoosterDefinition(isTimed: true,
        patientTimedHealthBoost: 0.15f,
        patientTimedHappinessBoost: 0.15f,
        duration: 60 * 60 * 6);

    private static readonly GlobalBoosterDefinition reinvigoratingElixir = new GlobalBoosterDefinition(isTimed: true,
        blocksStaffEnergyLoss: true,
        duration: 60 * 60 * 2);

    /// <summary>
    /// Omega 3 gives no numeric boost; it only raises the patient happiness loss block, for 3600.
    /// </summary>
    private static readonly GlobalBoosterDefinition omega3 = new GlobalBoosterDefinition(isTimed: true,
        blocksPatientHappinessLoss: true,
        duration: 60 * 60);

    private static readonly GlobalBoosterDefinition aminoAcidBooster = new GlobalBoosterDefinition(isTimed: true,
        patientTimedHealthBoost: 0.4f,
        duration: 60 * 60);
    #endregion

    /// <summary>
    /// Static field initializers run in textual order before this static constructor body, so every
    /// definition above already exists when the dictionary is filled. Adding the same key twice in
    /// this collection initializer would throw from Dictionary.Add.
    /// </summary>
    static  GlobalBoosterDefinition()
    {
        boosterDefinitions = new Dictionary<WarehouseItemType, GlobalBoosterDefinition>
        {
            { WarehouseItemType.Craft_BoosterTea, gingerTeaDef },
            { WarehouseItemType.Craft_Corticosteroids, corticosteroids },
            { WarehouseItemType.Craft_VitaminComplex, vitaminComplex },
            { WarehouseItemType.Craft_AdvancedAntibiotics, advancedAntibiotics },
            { WarehouseItemType.Craft_Anaesthetic, anaesthetic },
            { WarehouseItemType.Craft_BetaBlocker, betaBlockers },
            { WarehouseItemType.Craft_REMBooster, remBooster },
            { WarehouseItemType.Craft_Diazepam, diazepam },
            { WarehouseItemType.Craft_RehydrationElixir, rehydrationElixir },
            { WarehouseItemType.Craft_SuperAntibiotics, superAntibiotics },
            { WarehouseItemType.Craft_CalciumBlockers, calciumBlockers },
            { WarehouseItemType.Craft_Immunobooster, immunobooster },
            { WarehouseItemType.Craft_CaffeineExtract, caffeineExtract },
            { WarehouseItemType.Craft_Neurostimulant, neurostimulant },
            { WarehouseItemType.Craft_ReinvigoratingElixir, reinvigoratingElixir },
            { WarehouseItemType.Craft_Omega3, omega3 },
            { WarehouseItemType.Craft_AminoAcids, aminoAcidBooster }
        };
    }

    /// <summary>
    /// Get the booster definition for a specific warehouse item
    /// </summary>
    public static GlobalBoosterDefinition GetBoosterEffects(WarehouseItemType boosterType)
    {
        // Returns the shared catalog instance, so repeated lookups of one item give the same
        // object. Unknown items give null, which every helper below turns into 0, false or null.
        if (boosterDefinitions != null && boosterDefinitions.ContainsKey(boosterType))
            return boosterDefinitions[boosterType];
        return null;
    }

    #region Static Helper Methods

    /// <summary>
    /// Get the patient health boost for a booster item
    /// </summary>
    public static float GetPatientHealthBoost(WarehouseItemType itemType)
    {
        var effects = GetBoosterEffects(itemType);
        // Reads the timed health boost, not the instant one, so instant boosters return 0 here.
        // Unknown items also get 0, through the null-conditional and the ?? fallback.
        return effects?.PatientHealthTimedBoost ?? 0f;
    }

    /// <summary>
    /// Get the patient happiness boost for a booster item
    /// </summary>
    public static float GetPatientHappinessBoost(WarehouseItemType itemType)
    {
        var effects = GetBoosterEffects(itemType);
        return effects?.PatientHappinessTimedBoost ?? 0f;
    }

    /// <summary>
    /// Check if a booster blocks staff energy loss
    /// </summary>
    public static bool GetDoesBoosterBlockStaffEnergyLoss(WarehouseItemType itemType)
    {
        var effects = GetBoosterEffects(itemType);
        return effects?.BlockStaffEnergyLoss ?? false;
    }

    /// <summary>
    /// Get the instant happiness boost for a booster item
    /// </summary>
    public static float GetPatientInstantHappinessBoost(WarehouseItemType itemType)
    {
        var effects = GetBoosterEffects(itemType);
        return effects?.PatientHappinessInstantBoost ?? 0f;
    }

    /// <summary>
    /// Get the instant health boost for a booster item
    /// </summary>
    public static float GetPatientInstantHealthBoost(WarehouseItemType itemType)
    {
        var effects = GetBoosterEffects(itemType);
        return effects?.PatientHealthInstantBoost ?? 0f;
    }

    /// <summary>
    /// Check if booster blocks patient happiness loss
    /// </summary>
    public static bool GetDoesBoosterBlockPatientHappinessLoss(WarehouseItemType itemType)
    {
        var effects = GetBoosterEffects(itemType);
        return effects?.BlockPatientHappinessLoss ?? false;
    }

    /// <summary>
    /// Get the duration of a timed booster
    /// </summary>
    public static float GetTimedBoosterDuration(WarehouseItemType itemType)
    {
        var effects = GetBoosterEffects(itemType);
        // Returns the duration for timed boosters, and 0 for instant boosters and unknown items.
        return effects?.TimedBoosterDuration ?? 0f;
    }

    /// <summary>
    /// Get target illnesses for an instant booster
    /// </summary>
    public static List<IllnessType> GetInstantBoosterIllnesses(WarehouseItemType itemType)
    {
        var effects = GetBoosterEffects(itemType);
        // Returns the definition's own list rather than a copy, so changing it changes the
        // catalog. The result is null for unknown items and empty for timed boosters.
        return effects?.TargetIllnesses;
    }

    /// <summary>
    /// Find the appropriate instant booster for a given illness
    /// </summary>
    public static WarehouseItemType GetCureForIllness(IllnessType illnessType)
    {
        // Scans every definition and returns the first one whose target list holds the illness.
        // The instant lists above share no illness, so at most one can match; for example, Flu
        // gives Craft_BoosterTea. Timed definitions have empty lists and are passed over.
        foreach (var kvp in boosterDefinitions)
        {
            var effects = kvp.Value;
            if (effects.TargetIllnesses.Contains(illnessType))
            {
                return kvp.Key;
            }
        }

        // Illnesses that no booster targets give NONE, which callers can compare against.
        return WarehouseItemType.NONE;
    }

    /// <summary>
    /// Check if an item is actually a booster.
    /// </summary>
    /// <param name="itemType"></param>
    /// <returns></returns>
    public static bool IsItemBooster(WarehouseItemType itemType)
    {
        // Being in the catalog is what makes an item a booster, whether timed or instant.
        return boosterDefinitions.ContainsKey(itemType);
    }

    /// <summary>
    /// Check if an item is a timed booster.
    /// </summary>
    /// <param name="itemType"></param>
    /// <returns></returns>
    public static bool IsItemTimedBooster(WarehouseItemType itemType)
    {
        var effects = GetBoosterEffects(itemType);
        // Unknown items give false here and in IsItemInstantBooster, so an item outside the
        // catalog is neither kind.
        return effects?.IsTimedBooster ?? false;
    }

    /// <summary>
    /// Check if an item is a instant booster.
    /// </summary>
    /// <param name="itemType"></param>
    /// <returns></returns>
    public static bool IsItemInstantBooster(WarehouseItemType itemType)
    {
        var effects = GetBoosterEffects(itemType);
        return effects?.IsInstantBooster ?? false;
    }
    #endregion
}
