/*
 * Holds the game's static illness catalogue. Init fills three tables: a pool mapping each
 * IllnessType to its Illness definition, a table of the ordinary illnesses each patient subclass
 * can carry, and the list of special illnesses, whose enum values are 100 or above. Lookups that
 * find the initialized flag false call Init to rebuild these tables, and Clear resets that flag.
 * UpdateHospitalCurableIllnesses sorts the ordinary illnesses into fully treatable and blockable
 * lists using the player's reputation, the player's level and the hospital's missing rooms.
 * GetCustomIllnessForClass draws VIP illnesses from the fully treatable list, and a separate
 * discovered set records which ordinary illnesses have already been admitted.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Compares IllnessType values with == and uses the underlying integer as the hash, so every
/// dictionary and set built with it treats equal enum values as the same key.
/// </summary>
public class IllnessTypeComparer : IEqualityComparer<IllnessType>
{
    public bool Equals(IllnessType x, IllnessType y)
    {
        return x == y;
    }

    public int GetHashCode(IllnessType obj)
    {
        return (int)obj;
    }
}

public class IllnessManager
{
    /// <summary>
    /// Maps every ordinary and special IllnessType to its Illness definition; it is private, so
    /// other code reaches it only through GetIllnessByType.
    /// </summary>
    private static Dictionary<IllnessType, Illness> illnessPool;
    /// <summary>
    /// Filled at the end of Init from all IllnessType enum values that IsIllnessTypeSpecial
    /// accepts, not from the pool keys.
    /// </summary>
    public static List<IllnessType> SpecialIllnesses;
    /// <summary>
    /// In the tables Init builds, each ordinary illness appears under exactly one subclass, so
    /// GetPatientSubClassForIllness gives the same answer whatever order the keys come in.
    /// </summary>
    public static Dictionary<PatientSubClass, List<IllnessType>> IllnessesBySubClass;
    /// <summary>
    /// Init reuses this set when it already exists, and Clear only empties it, so it stays the same
    /// object across rebuilds.
    /// </summary>
    public static HashSet<IllnessType> DiscoveredIllnesses;

    /// <summary>
    /// Both lists stay empty after Init until UpdateHospitalCurableIllnesses fills them; each call
    /// to that method clears and rebuilds them.
    /// </summary>
    private static List<IllnessType> FullyTreatableIllnesses;
    private static List<IllnessType> BlockableIllnesses;

    /// <summary>
    /// Set at the end of Init and reset by Clear; GetCustomIllnessForClass, GetIllnessByType and
    /// UpdateHospitalCurableIllnesses call Init while it is false.
    /// </summary>
    private static bool initialized = false;

    /// <summary>
    /// Rebuilds every table from scratch. An existing DiscoveredIllnesses set is kept, and an empty
    /// one is created only when none exists yet. An IllnessType listed twice under one
    /// subclass is allowed, but adding the same key twice to illnessPool or IllnessesBySubClass
    /// throws.
    /// </summary>
    public static void Init()
    {
        // New dictionaries and lists replace the old ones, so references handed out earlier by
        // GetFullyTreatableIllnesses, GetBlockableIllnesses or GetIllnessesForPatientSubClass keep
        // pointing at the old objects.
        illnessPool = new Dictionary<IllnessType, Illness>(new IllnessTypeComparer());
        IllnessesBySubClass = new Dictionary<PatientSubClass, List<IllnessType>>(new PatientSubClassComparer());
        FullyTreatableIllnesses = new List<IllnessType>();
        BlockableIllnesses = new List<IllnessType>();

        if (DiscoveredIllnesses == null)
        {
            DiscoveredIllnesses = new HashSet<IllnessType>(new IllnessTypeComparer());
        }

        // Only these eight subclasses get entries; any other subclass passed to
        // GetIllnessesForPatientSubClass falls back to a one-item CommonCold list and logs an
        // error.
        IllnessesBySubClass.Add(PatientSubClass.GerdMale, new List<IllnessType>
            {
                IllnessType.CommonCold,
                IllnessType.Flu,
                IllnessType.HighBloodSugar,
                IllnessType.SprainedAnkle,
				IllnessType.KeloidScar,
				IllnessType.SkinInfection
			});
        
        IllnessesBySubClass.Add(PatientSubClass.ErectileDisfunctionMale, new List<IllnessType>
            {
                IllnessType.Anemia,
                IllnessType.SkinRash,
                IllnessType.StrepThroat,
                IllnessType.EnlargedHeart,
				IllnessType.Dermatitis
			});
        
        IllnessesBySubClass.Add(PatientSubClass.OedipusComplexMale, new List<IllnessType>
            {
                IllnessType.Laryngitis,
                IllnessType.FracturedRib,
                IllnessType.Paranoia,
				IllnessType.HeartValveProblem
			});

        IllnessesBySubClass.Add(PatientSubClass.AdhdMale, new List<IllnessType>
            {
                IllnessType.Allergy,
                IllnessType.FracturedNose,
                IllnessType.Anxiety,
				IllnessType.Diarrhea,
				IllnessType.Prinzmetal,
				IllnessType.Astigmatism,
				IllnessType.PulmonaryFibrosis
			});

		IllnessesBySubClass.Add(PatientSubClass.SickMan, new List<IllnessType>
			{
				IllnessType.SinusDisease,
				IllnessType.Tuberculosis,
				IllnessType.KidneyDisease
			});

		IllnessesBySubClass.Add(PatientSubClass.VIP, new List<IllnessType>
			{
				IllnessType.LungDisease,
				IllnessType.Arrhythmia,
				IllnessType.SprainedWrist,
				IllnessType.Glaucoma,
				IllnessType.Cataract
			});

		IllnessesBySubClass.Add(PatientSubClass.MidLife, new List<IllnessType>
			{
				IllnessType.Intoxication,
				IllnessType.Insomnia,
				IllnessType.Gallstones,
				IllnessType.Thyroiditis,
				IllnessType.Thrombus
			});

		IllnessesBySubClass.Add(PatientSubClass.Elder, new List<IllnessType>
			{
				IllnessType.Pneumonia,
				IllnessType.Atherosclerosis,
				IllnessType.Appendicitis,
				IllnessType.CoronaryArtery
			});

        // Every IllnessType listed under a subclass above gets exactly one pool entry here, 39 in
        // all.
        illnessPool.Add(IllnessType.CommonCold, IllnessDefinition.commonCold);
        illnessPool.Add(IllnessType.Flu, IllnessDefinition.flu);
        illnessPool.Add(IllnessType.SkinRash, IllnessDefinition.skinRash);
        illnessPool.Add(IllnessType.HighBloodSugar, IllnessDefinition.highBloodSugar);
        illnessPool.Add(IllnessType.Anemia, IllnessDefinition.anemia);
        illnessPool.Add(IllnessType.StrepThroat, IllnessDefinition.strepThroat);
        illnessPool.Add(IllnessType.Laryngitis, IllnessDefinition.laryngitis);
        illnessPool.Add(IllnessType.Intoxication, IllnessDefinition.intoxication);
        illnessPool.Add(IllnessType.FracturedNose, IllnessDefinition.fracturedNose);
        illnessPool.Add(IllnessType.SinusDisease, IllnessDefinition.sinusDisease);
        illnessPool.Add(IllnessType.SprainedWrist, IllnessDefinition.sprainedWrist);
        illnessPool.Add(IllnessType.FracturedRib, IllnessDefinition.fracturedRib);
        illnessPool.Add(IllnessType.SprainedAnkle, IllnessDefinition.sprainedAnkle);

        illnessPool.Add(IllnessType.Allergy, IllnessDefinition.allergy);
        illnessPool.Add(IllnessType.Tuberculosis, IllnessDefinition.tuberculosis);
        illnessPool.Add(IllnessType.Pneumonia, IllnessDefinition.pneumonia);
        illnessPool.Add(IllnessType.LungDisease, IllnessDefinition.lungDisease);
        illnessPool.Add(IllnessType.Anxiety, IllnessDefinition.anxiety);
        illnessPool.Add(IllnessType.Insomnia, IllnessDefinition.insomnia);
        illnessPool.Add(IllnessType.Paranoia, IllnessDefinition.paranoia);
        illnessPool.Add(IllnessType.Arrhythmia, IllnessDefinition.arrhythmia);
        illnessPool.Add(IllnessType.EnlargedHeart, IllnessDefinition.enlargedHeart);
        illnessPool.Add(IllnessType.Atherosclerosis, IllnessDefinition.atherosclerosis);
        illnessPool.Add(IllnessType.HeartValveProblem, IllnessDefinition.heartValveProblem);
        illnessPool.Add(IllnessType.Diarrhea, IllnessDefinition.diarrhea);
        illnessPool.Add(IllnessType.Appendicitis, IllnessDefinition.appendicitis);
        illnessPool.Add(IllnessType.Gallstones, IllnessDefinition.gallstones);
        illnessPool.Add(IllnessType.Prinzmetal, IllnessDefinition.prinzmetal);
        illnessPool.Add(IllnessType.Glaucoma, IllnessDefinition.glaucoma);
        illnessPool.Add(IllnessType.Dermatitis, IllnessDefinition.dermatitis);
        illnessPool.Add(IllnessType.Astigmatism, IllnessDefinition.astigmatism);
        illnessPool.Add(IllnessType.SkinInfection, IllnessDefinition.skininfection);
        illnessPool.Add(IllnessType.KidneyDisease, IllnessDefinition.kidneydisease);
        illnessPool.Add(IllnessType.Thyroiditis, IllnessDefinition.thyroiditis);
        illnessPool.Add(IllnessType.Cataract, IllnessDefinition.cataract);
        illnessPool.Add(IllnessType.CoronaryArtery, IllnessDefinition.coronaryarterydisease);
        illnessPool.Add(IllnessType.PulmonaryFibrosis, IllnessDefinition.pulmonaryfibrosis);
        illnessPool.Add(IllnessType.KeloidScar, IllnessDefinition.keloidscar);
        illnessPool.Add(IllnessType.Thrombus, IllnessDefinition.thrombus);

        // The 44 special illnesses are keyed here but belong to no subclass;
        // GetPatientSubClassForIllness maps all of them to RegularMale instead.
        illnessPool.Add(IllnessType.Special_Acid_Reflux, IllnessDefinition.Special_Acid_Reflux);
        illnessPool.Add(IllnessType.Special_Air_embolism, IllnessDefinition.Special_Air_embolism);
        illnessPool.Add(IllnessType.Special_Alergy, IllnessDefinition.Special_Alergy);
        illnessPool.Add(IllnessType.Special_Anemia, IllnessDefinition.Special_Anemia);
        illnessPool.Add(IllnessType.Special_Angina, IllnessDefinition.Special_Angina);
        illnessPool.Add(IllnessType.Special_Anthrax, IllnessDefinition.Special_Anthrax);
        illnessPool.Add(IllnessType.Special_Anxiety, IllnessDefinition.Special_Anxiety);
        illnessPool.Add(IllnessType.Special_Blastomycosis, IllnessDefinition.Special_Blastomycosis);
        illnessPool.Add(IllnessType.Special_Bronchitis, IllnessDefinition.Special_Bronchitis);
        illnessPool.Add(IllnessType.Special_Brucellosis, IllnessDefinition.Special_Brucellosis);
        illnessPool.Add(IllnessType.Special_Bubonic_plague, IllnessDefinition.Special_Bubonic_plague);
        illnessPool.Add(IllnessType.Special_Chagas_disease, IllnessDefinition.Special_Chagas_disease);
        illnessPool.Add(IllnessType.Special_Coeliac_disease, IllnessDefinition.Special_Coeliac_disease);
        illnessPool.Add(IllnessType.Special_Crohns_disease, IllnessDefinition.Special_Crohns_disease);
        illnessPool.Add(IllnessType.Special_Diphtheria, IllnessDefinition.Special_Diphtheria);
        illnessPool.Add(IllnessType.Special_Echovirus, IllnessDefinition.Special_Echovirus);
        illnessPool.Add(IllnessType.Special_Entamoeba, IllnessDefinition.Special_Entamoeba);
        illnessPool.Add(IllnessType.Special_Ergotism, IllnessDefinition.Special_Ergotism);
        illnessPool.Add(IllnessType.Special_Flu, IllnessDefinition.Special_Flu);
        illnessPool.Add(IllnessType.Special_Heart_failure, IllnessDefinition.Special_Heart_failure);
        illnessPool.Add(IllnessType.Special_Heat_stroke, IllnessDefinition.Special_Heat_stroke);
        illnessPool.Add(IllnessType.Special_Hepatitis, IllnessDefinition.Special_Hepatitis);
        illnessPool.Add(IllnessType.Special_Histoplasmosis, IllnessDefinition.Special_Histoplasmosis);
        illnessPool.Add(IllnessType.Special_Hypertension, IllnessDefinition.Special_Hypertension);
        illnessPool.Add(IllnessType.Special_Laryngitis, IllnessDefinition.Special_Laryngitis);
        illnessPool.Add(IllnessType.Special_Malaria, IllnessDefinition.Special_Malaria);
        illnessPool.Add(IllnessType.Special_Measles, IllnessDefinition.Special_Measles);
        illnessPool.Add(IllnessType.Special_Melioidosis, IllnessDefinition.Special_Melioidosis);
        illnessPool.Add(IllnessType.Special_Meningitis, IllnessDefinition.Special_Meningitis);
        illnessPool.Add(IllnessType.Special_Mononucleosis, IllnessDefinition.Special_Mononucleosis);
        illnessPool.Add(IllnessType.Special_Mucormycosis, IllnessDefinition.Special_Mucormycosis);
        illnessPool.Add(IllnessType.Special_Mycoplasma, IllnessDefinition.Special_Mycoplasma);
        illnessPool.Add(IllnessType.Special_Nephroptosis, IllnessDefinition.Special_Nephroptosis);
        illnessPool.Add(IllnessType.Special_Neurocysticercosis, IllnessDefinition.Special_Neurocysticercosis);
        illnessPool.Add(IllnessType.Special_Pneumonia, IllnessDefinition.Special_Pneumonia);
        illnessPool.Add(IllnessType.Special_Sarcoidosis, IllnessDefinition.Special_Sarcoidosis);
        illnessPool.Add(IllnessType.Special_Serotonin_syndrome, IllnessDefinition.Special_Serotonin_syndrome);
        illnessPool.Add(IllnessType.Special_Sporotrichosis, IllnessDefinition.Special_Sporotrichosis);
        illnessPool.Add(IllnessType.Special_Takayasus_arteritis, IllnessDefinition.Special_Takayasus_arteritis);
        illnessPool.Add(IllnessType.Special_Toxoplasmosis, IllnessDefinition.Special_Toxoplasmosis);
        illnessPool.Add(IllnessType.Special_Tuberculosis, IllnessDefinition.Special_Tuberculosis);
        illnessPool.Add(IllnessType.Special_Typhus, IllnessDefinition.Special_Typhus);
        illnessPool.Add(IllnessType.Special_Whooping_Cough, IllnessDefinition.Special_Whooping_Cough);
        illnessPool.Add(IllnessType.Special_Yellow_Fever, IllnessDefinition.Special_Yellow_Fever);

        // Walks every enum value rather than the pool keys, keeping each value of 100 or more; for
        // example, a value of 99 is left out and 100 is included.
        SpecialIllnesses = new List<IllnessType>();
        foreach (var itype in EnumUtil.GetValues<IllnessType>())
        {
            if (IsIllnessTypeSpecial(itype))
            {
                SpecialIllnesses.Add(itype);
            }
        }

        // The flag is set only after every table is built, so an exception from a duplicate Add
        // above leaves initialized false and the next lazy call tries again.
        initialized = true;
    }

    /// <summary>
    /// Empties the discovered set in place and marks the tables stale; the next call that checks
    /// initialized rebuilds them.
    /// </summary>
    public static void Clear()
    {
        DiscoveredIllnesses?.Clear();

        initialized = false;
    }

    /// <summary>
    /// Returns a random special illness for Special patients, a random fully treatable illness for
    /// Vip patients, and IllnessType.None for every other class.
    /// </summary>
    public static IllnessType GetCustomIllnessForClass(PatientClass patientClass)
    {
        if (!initialized)
        {
            Init();
        }

        if (patientClass == PatientClass.Special)
        {
            return GetRandomSpecialIllness();
        }

        if (patientClass == PatientClass.Vip)
        {
            return GetRandomVipIllness();
        }

        return IllnessType.None;
    }

    private static IllnessType GetRandomSpecialIllness()
    {
        return SpecialIllnesses.Choose();
    }

    /// <summary>
    /// Until UpdateHospitalCurableIllnesses has run, or when no illness passes its checks, the
    /// treatable list is empty and every VIP gets CommonCold.
    /// </summary>
    private static IllnessType GetRandomVipIllness()
    {
        if(FullyTreatableIllnesses.Count == 0)
        {
            return IllnessType.CommonCold;
        }

        return FullyTreatableIllnesses.Choose();
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so edits by the caller change the table until
    /// the next Init.
    /// </summary>
    public static List<IllnessType> GetIllnessesForPatientSubClass(PatientSubClass subClass)
    {
        if (IllnessesBySubClass.ContainsKey(subClass)) return IllnessesBySubClass[subClass];

        Debug.LogError("No illness defined for subclass " + subClass + "!");
        return new List<IllnessType>{IllnessType.CommonCold};
    }

    /// <summary>
    /// Special illnesses return RegularMale before any search; an ordinary illness found in no
    /// list, such as None, logs an error and returns PatientSubClass.None.
    /// </summary>
    public static PatientSubClass GetPatientSubClassForIllness(IllnessType illnessType)
    {
        if(IsIllnessTypeSpecial(illnessType))
        {
            return PatientSubClass.RegularMale;
        }

        foreach (var subClass in IllnessesBySubClass.Keys)
        {
            if(IllnessesBySubClass[subClass].Contains(illnessType))
            {
                return subClass;
            }
        }

        Debug.LogError("Illness " + illnessType + " is not linked to any subclass!");
        return PatientSubClass.None;
    }

    /// <summary>
    /// Initializes lazily, then returns the pool entry; an unknown type logs an error and yields
    /// null, which IllnessRepCheck treats as a failed check.
    /// </summary>
    public static Illness GetIllnessByType(IllnessType type)
    {
        if (!initialized)
        {
            Init();
        }

        if (illnessPool.ContainsKey(type)) return illnessPool[type];

        Debug.LogError("Cannot find illness of type : " + type + " in illness pool!");
        return null;
    }

    /// <summary>
    /// The split is purely numeric: enum members valued 100 or above count as special, so 100 is
    /// special and 99 is ordinary.
    /// </summary>
    public static bool IsIllnessTypeSpecial(IllnessType type)
    {
        return (int)type >= 100;
    }

    /// <summary>
    /// Both getters return the stored lists, which UpdateHospitalCurableIllnesses clears and
    /// refills in place, so a caller holding one sees each later result until Init replaces the
    /// lists.
    /// </summary>
    public static List<IllnessType> GetFullyTreatableIllnesses()
    {
        return FullyTreatableIllnesses;
    }

    public static List<IllnessType> GetBlockableIllnesses()
    {
        return BlockableIllnesses;
    }

    /// <summary>
    /// Puts each ordinary illness into at most one of two lists. An illness is fully treatable when
    /// the hospital lacks none of its rooms. It is blockable when rooms are missing but the
    /// player's level already reaches every one of their unlock levels. Illnesses that fail the
    /// reputation check or need higher-level rooms end up in neither list.
    /// </summary>
    public static void UpdateHospitalCurableIllnesses()
    {
        if (!initialized)
        {
            Init();
        }

        // Clearing first stops repeated calls from adding the same illness twice.
        FullyTreatableIllnesses.Clear();
        BlockableIllnesses.Clear();

        foreach (var illness in illnessPool.Keys)
        {
            // only check illness type with corresponding rooms
            if (IsIllnessTypeSpecial(illness) || illness == IllnessType.None)
            {
                continue;
            }

            Illness illnessInstance = GetIllnessByType(illness);

            if (!IllnessRepCheck(illnessInstance))
            {
                continue;
            }

            var roomTypes = illnessInstance.GetMissingRooms();
            // A null missing-room list and an empty one both mean nothing is missing.
            if (roomTypes == null || roomTypes.IsEmpty())
            {
                FullyTreatableIllnesses.Add(illness);
            }
            else
            {
                // most important principle: the player at least has to unlock the room ONCE.
                int maxRoomUnlockLevel = 0;
                // Takes the highest unlock level among the missing rooms; for example, rooms at
                // levels 3 and 7 give 7, so a level 5 player does not get the illness as blockable
                // while a level 7 player does.
                for (int i = 0; i < roomTypes.Count; ++i)
                {
                    int currRoomLevel = RoomDefinition.GetRoomUnlockLevel(roomTypes[i]);
                    if (currRoomLevel > maxRoomUnlockLevel)
                    {
                        maxRoomUnlockLevel = currRoomLevel;
                    }
                }

                // if the player's level is greater or equal to the unlock level of all
                //rooms required by illness: add to blockable illness
                int playerLevel = PlayerProfile.CurrentPlayer.Level;
                if (maxRoomUnlockLevel <= playerLevel)
                {
                    BlockableIllnesses.Add(illness);
                }
            }
        }
    }

    /// <summary>
    /// Treats a missing definition as failing; otherwise the check passes when reputation is at
    /// least the requirement, so 50 against 50 passes and 49 does not.
    /// </summary>
    static bool IllnessRepCheck(Illness illness)
    {
        if(illness == null)
        {
            return false;
        }

        return PlayerProfile.CurrentPlayer.Reputation >= illness.RequiredReputation;
    }

	/// <summary>
	/// Returns false instead of throwing when the set has not been created yet.
	/// </summary>
	public static bool IsIllnessDiscovered(IllnessType type)
    {
        return DiscoveredIllnesses != null && DiscoveredIllnesses.Contains(type);
    }

    /// <summary>
    /// A type already present leaves the set unchanged.
    /// </summary>
    public static void DiscoverIllness(IllnessType type)
    {
        if(!DiscoveredIllnesses.Contains(type))
        {
            DiscoveredIllnesses.Add(type);
        }
    }

    /// <summary>
    /// Records an ordinary illness the first time a patient with it enters, and refreshes the
    /// unlock popup only then. During a hospital visit, for a null patient, for a special illness
    /// or for an illness already discovered, it returns early without touching the set or the UI.
    /// </summary>
    public static void PatientEnteredHospital(Patient patient)
    {
        if (GameStateManager.IsVisitingHospital)
        {
            // don't unlock during hospital visits
            return;
        }

        if (patient == null)
        {
            return;
        }

        var illnessType = patient.Illness.IllnessType;
        if (IsIllnessTypeSpecial(illnessType) || IsIllnessDiscovered(illnessType))
        {
            return;
        }

        DiscoverIllness(illnessType);
        UIController.Instance.PatientUnlockedPopup.Refresh(illnessType);
    }
}
