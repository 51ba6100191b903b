/*
 * A static registry of special symptoms. It holds one localized definition per symptom type and a
 * fixed table assigning each of the 40 defined symptoms to one of seven groups. A symptom's group
 * and its position inside that group's list together select its sprite through ResourcesManager.
 * GetSymptomFrequency counts how many special illnesses list a symptom, which SpecialIllness uses
 * to pick an initial symptom. SymptomGroups is filled by static initialization, but
 * SymptomDefinitions stays null until Init runs, so name lookups need Init first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialSymptomManager
{
  /// <summary>
  /// Pairs a localization key with a symptom type. Name calls LocalizationManager.GetText on every
  /// read and does not cache the text. GetIcon depends on the group table, not on anything stored
  /// in the definition.
  /// </summary>
  public class SpecialSymptomDefinition
  {
    string nameKey;
    public SpecialSymptomType SymptomType;

    public SpecialSymptomDefinition(string nameKey, SpecialSymptomType symptomType)
    {
      this.nameKey = nameKey;
      this.SymptomType = symptomType;
    }

    public string Name
    {
      get
      {
        return LocalizationManager.GetText(nameKey);
      }
    }

    public Sprite GetIcon()
    {
      return GetSymptomSprite(SymptomType);
    }
  }

  /// <summary>
  /// These instances are the values that Init places into SymptomDefinitions, keyed by the type
  /// each one holds.
  /// </summary>
  public static SpecialSymptomDefinition RunnyNose = new SpecialSymptomDefinition("SYMPTOM_DEF_RUNNYNOSE_NAME", SpecialSymptomType.Runny_Nose);
  public static SpecialSymptomDefinition Vomiting = new SpecialSymptomDefinition("SYMPTOM_DEF_VOMITING_NAME", SpecialSymptomType.Vomiting);
  public static SpecialSymptomDefinition Fatigue = new SpecialSymptomDefinition("SYMPTOM_DEF_FATIGUE_NAME", SpecialSymptomType.Fatigue);
  public static SpecialSymptomDefinition Headache = new SpecialSymptomDefinition("SYMPTOM_DEF_HEADACHE_NAME", SpecialSymptomType.Headache);
  public static SpecialSymptomDefinition MusclePain = new SpecialSymptomDefinition("SYMPTOM_DEF_MUSCLEPAIN_NAME", SpecialSymptomType.Muscle_Pain);
  public static SpecialSymptomDefinition Nausea = new SpecialSymptomDefinition("SYMPTOM_DEF_NAUSEA_NAME", SpecialSymptomType.Nausea);
  public static SpecialSymptomDefinition SkinRash = new SpecialSymptomDefinition("SYMPTOM_DEF_SKINRASH_NAME", SpecialSymptomType.Skin_Rash);
  public static SpecialSymptomDefinition Fever = new SpecialSymptomDefinition("SYMPTOM_DEF_FEVER_NAME", SpecialSymptomType.Fever);
  public static SpecialSymptomDefinition Chills = new SpecialSymptomDefinition("SYMPTOM_DEF_CHILLS_NAME", SpecialSymptomType.Chills);
  public static SpecialSymptomDefinition Sweating = new SpecialSymptomDefinition("SYMPTOM_DEF_SWEATING_NAME", SpecialSymptomType.Sweating);
  public static SpecialSymptomDefinition Virus = new SpecialSymptomDefinition("SYMPTOM_DEF_VIRUS_NAME", SpecialSymptomType.Virus);
  public static SpecialSymptomDefinition Bacteria = new SpecialSymptomDefinition("SYMPTOM_DEF_BACTERIA_NAME", SpecialSymptomType.Bacteria);
  public static SpecialSymptomDefinition IronDeficiency = new SpecialSymptomDefinition("SYMPTOM_DEF_IRONDEFICIENCY_NAME", SpecialSymptomType.Iron_Deficiency);
  public static SpecialSymptomDefinition Parasite = new SpecialSymptomDefinition("SYMPTOM_DEF_PARASITE_NAME", SpecialSymptomType.Parasite);
  public static SpecialSymptomDefinition FungalInfection = new SpecialSymptomDefinition("SYMPTOM_DEF_FUNGALINFECTION_NAME", SpecialSymptomType.Fungal_Infection);
  public static SpecialSymptomDefinition HighBloodPressure = new SpecialSymptomDefinition("SYMPTOM_DEF_HIGHBLOODPRESSURE_NAME", SpecialSymptomType.High_Blood_Pressure);
  public static SpecialSymptomDefinition Cough = new SpecialSymptomDefinition("SYMPTOM_DEF_COUGH_NAME", SpecialSymptomType.Cough);
  public static SpecialSymptomDefinition SwollenGlands = new SpecialSymptomDefinition("SYMPTOM_DEF_SWOLLENGLANDS_NAME", SpecialSymptomType.Swollen_Glands);
  public static SpecialSymptomDefinition SoreThroat = new SpecialSymptomDefinition("SYMPTOM_DEF_SORETHROAT_NAME", SpecialSymptomType.Sore_Throat);
  public static SpecialSymptomDefinition DifficultySwallowing = new SpecialSymptomDefinition("SYMPTOM_DEF_DIFFICULTYSWALLOWING_NAME", SpecialSymptomType.Difficulty_Swallowing);
  public static SpecialSymptomDefinition Hoarseness = new SpecialSymptomDefinition("SYMPTOM_DEF_HOARSENESS_NAME", SpecialSymptomType.Hoarseness);
  public static SpecialSymptomDefinition RapidHeartbeat = new SpecialSymptomDefinition("SYMPTOM_DEF_RAPIDHEARTBEAT_NAME", SpecialSymptomType.Rapid_Heartbeat);
  public static SpecialSymptomDefinition ChestTightness = new SpecialSymptomDefinition("SYMPTOM_DEF_CHESTTIGHTNESS_NAME", SpecialSymptomType.Chest_Tightness);
  public static SpecialSymptomDefinition IrregularHeartbeat = new SpecialSymptomDefinition("SYMPTOM_DEF_IRREGULARHEARTBEAT_NAME", SpecialSymptomType.Irregular_Heartbeat);
  public static SpecialSymptomDefinition ShortnessOfBreath = new SpecialSymptomDefinition("SYMPTOM_DEF_SHORTNESSOFBREATH_NAME", SpecialSymptomType.Shortness_of_Breath);
  public static SpecialSymptomDefinition DifficultyBreathing = new SpecialSymptomDefinition("SYMPTOM_DEF_DIFFICULTYBREATHING_NAME", SpecialSymptomType.Difficulty_Breathing);
  public static SpecialSymptomDefinition Wheezing = new SpecialSymptomDefinition("SYMPTOM_DEF_WHEEZING_NAME", SpecialSymptomType.Wheezing);
  public static SpecialSymptomDefinition ChestPain = new SpecialSymptomDefinition("SYMPTOM_DEF_CHESTPAIN_NAME", SpecialSymptomType.Chest_Pain);
  public static SpecialSymptomDefinition ThroatCloud = new SpecialSymptomDefinition("SYMPTOM_DEF_THROATCLOUD_NAME", SpecialSymptomType.Throat_Cloud);
  public static SpecialSymptomDefinition ChestCloud = new SpecialSymptomDefinition("SYMPTOM_DEF_CHESTCLOUD_NAME", SpecialSymptomType.Chest_Cloud);
  public static SpecialSymptomDefinition AbdomenCloud = new SpecialSymptomDefinition("SYMPTOM_DEF_ABDOMENCLOUD_NAME", SpecialSymptomType.Abdomen_Cloud);
  public static SpecialSymptomDefinition AbdominalPain = new SpecialSymptomDefinition("SYMPTOM_DEF_ABDOMINALPAIN_NAME", SpecialSymptomType.Abdominal_Pain);
  public static SpecialSymptomDefinition Diarrhea = new SpecialSymptomDefinition("SYMPTOM_DEF_DIARRHEA_NAME", SpecialSymptomType.Diarrhea);
  public static SpecialSymptomDefinition LossOfAppetite = new SpecialSymptomDefinition("SYMPTOM_DEF_LOSSOFAPPETITE_NAME", SpecialSymptomType.Loss_of_Appetite);
  public static SpecialSymptomDefinition Dizziness = new SpecialSymptomDefinition("SYMPTOM_DEF_DIZZINESS_NAME", SpecialSymptomType.Dizziness);
  public static SpecialSymptomDefinition Panic = new SpecialSymptomDefinition("SYMPTOM_DEF_PANIC_NAME", SpecialSymptomType.Panic);
  public static SpecialSymptomDefinition Confusion = new SpecialSymptomDefinition("SYMPTOM_DEF_CONFUSION_NAME", SpecialSymptomType.Confusion);
  public static SpecialSymptomDefinition Restlessnes = new SpecialSymptomDefinition("SYMPTOM_DEF_RESTLESSNES_NAME", SpecialSymptomType.Restlessnes);
  public static SpecialSymptomDefinition FebrileSeizure = new SpecialSymptomDefinition("SYMPTOM_DEF_FEBRILESEIZURE_NAME", SpecialSymptomType.Febrile_Seizure);
  public static SpecialSymptomDefinition Hypothermia = new SpecialSymptomDefinition("SYMPTOM_DEF_HYPOTHERMIA_NAME", SpecialSymptomType.Hypothermia);

  /// <summary>
  /// Each symptom appears in exactly one list. The position within a list is the sprite index, so
  /// reordering or inserting entries changes which icon every later symptom in that group gets. For
  /// example, Wheezing is index 2 of Type3.
  /// </summary>
  static Dictionary<SpecialSymptomGroup, List<SpecialSymptomType>> SymptomGroups = new Dictionary<SpecialSymptomGroup, List<SpecialSymptomType>>()
  {
    {
      SpecialSymptomGroup.Type1,
      new List<SpecialSymptomType>(){
        SpecialSymptomType.Runny_Nose,
        SpecialSymptomType.Headache,
        SpecialSymptomType.Dizziness,
        SpecialSymptomType.Panic,
        SpecialSymptomType.Confusion
      }
    },
    {
      SpecialSymptomGroup.Type2,
      new List<SpecialSymptomType>(){
        SpecialSymptomType.Virus,
        SpecialSymptomType.Bacteria,
        SpecialSymptomType.Iron_Deficiency,
        SpecialSymptomType.Parasite,
        SpecialSymptomType.Fungal_Infection,
        SpecialSymptomType.High_Blood_Pressure
      }
    },
    {
      SpecialSymptomGroup.Type3,
      new List<SpecialSymptomType>(){
        SpecialSymptomType.Shortness_of_Breath,
        SpecialSymptomType.Difficulty_Breathing,
        SpecialSymptomType.Wheezing,
        SpecialSymptomType.Rapid_Heartbeat,
        SpecialSymptomType.Chest_Tightness,
        SpecialSymptomType.Irregular_Heartbeat,
        SpecialSymptomType.Chest_Cloud,
        SpecialSymptomType.Chest_Pain
      }
    },
    {
      SpecialSymptomGroup.Type4,
      new List<SpecialSymptomType>(){
        SpecialSymptomType.Vomiting,
        SpecialSymptomType.Muscle_Pain,
        SpecialSymptomType.Skin_Rash,
        SpecialSymptomType.Nausea,
        SpecialSymptomType.Fatigue,
        SpecialSymptomType.Restlessnes
      }
    },
    {
      SpecialSymptomGroup.Type5,
      new List<SpecialSymptomType>(){
        SpecialSymptomType.Abdomen_Cloud,
        SpecialSymptomType.Abdominal_Pain,
        SpecialSymptomType.Diarrhea,
        SpecialSymptomType.Loss_of_Appetite
      }
    },
    {
      SpecialSymptomGroup.Type6,
      new List<SpecialSymptomType>(){
        SpecialSymptomType.Fever,
        SpecialSymptomType.Chills,
        SpecialSymptomType.Sweating,
        SpecialSymptomType.Febrile_Seizure,
        SpecialSymptomType.Hypothermia
      }
    },
    {
      SpecialSymptomGroup.Type7,
      new List<SpecialSymptomType>(){
        SpecialSymptomType.Cough,
        SpecialSymptomType.Swollen_Glands,
        SpecialSymptomType.Sore_Throat,
        SpecialSymptomType.Difficulty_Swallowing,
        SpecialSymptomType.Hoarseness,
        SpecialSymptomType.Throat_Cloud
      }
    },
  };

  /// <summary>
  /// Stays null until Init assigns it.
  /// </summary>
  static Dictionary<SpecialSymptomType, SpecialSymptomDefinition> SymptomDefinitions;

  /// <summary>
  /// Delegates to EnumUtil.IsDefined to check that a raw integer names a SpecialSymptomType before
  /// it is used as one.
  /// </summary>
  public static bool IsSymptomValid(int code)
  {
    return EnumUtil.IsDefined<SpecialSymptomType>(code);
  }

  /// <summary>
  /// Example: Fever is in Type6 at index 0, so ResourcesManager receives (Type6, 0).
  /// </summary>
  public static Sprite GetSymptomSprite(SpecialSymptomType symptom)
  {
    SpecialSymptomGroup group = GetSymptomGroup(symptom);
    int indexInGroup = GetSymptomIndexInGroup(symptom);

    // A symptom missing from the group table (including SpecialSymptomType.None) ends up here
    // after GetSymptomGroup logs an error, and no sprite is returned.
    if (group == SpecialSymptomGroup.None || indexInGroup < 0)
    {
      return null;
    }

    return ResourcesManager.Instance.GetSpecialSymptomGroupSprite(group, indexInGroup);
  }

  /// <summary>
  /// If called before Init, SymptomDefinitions is null and ContainsKey throws a
  /// NullReferenceException. A type with no definition logs an error and yields an empty string.
  /// </summary>
  public static string GetSymptomName(SpecialSymptomType symptom)
  {
    if (SymptomDefinitions.ContainsKey(symptom))
    {
      return SymptomDefinitions[symptom].Name;
    }
    else
    {
      Debug.LogError("No symptom definition for " + symptom);
      return string.Empty;
    }
  }

  /// <summary>
  /// Returns the symptom's zero-based position in its group's list, or -1 when it has no group.
  /// Example: Chest_Pain is last in Type3, so it returns 7.
  /// </summary>
  public static int GetSymptomIndexInGroup(SpecialSymptomType symptom)
  {
    SpecialSymptomGroup group = GetSymptomGroup(symptom);
    if (group == SpecialSymptomGroup.None)
    {
      return -1;
    }

    List<SpecialSymptomType> symptomsInGrop = SymptomGroups[group];
    if (symptomsInGrop != null)
    {
      return symptomsInGrop.IndexOf(symptom);
    }
    return -1;
  }

  /// <summary>
  /// Makes repeated Init calls return early, so SymptomDefinitions is built only once.
  /// </summary>
  static bool initialized;
  public static void Init()
  {
    if (initialized)
    {
      return;
    }

    // A collection initializer calls Add, so listing one symptom type twice would throw an
    // ArgumentException here. Each key must match the SymptomType held by its definition.
    SymptomDefinitions = new Dictionary<SpecialSymptomType, SpecialSymptomDefinition>
    {
      {SpecialSymptomType.Runny_Nose, RunnyNose},
      {SpecialSymptomType.Vomiting, Vomiting},
      {SpecialSymptomType.Fatigue, Fatigue},
      {SpecialSymptomType.Headache, Headache},
      {SpecialSymptomType.Muscle_Pain, MusclePain},
      {SpecialSymptomType.Nausea, Nausea},
      {SpecialSymptomType.Skin_Rash, SkinRash},
      {SpecialSymptomType.Fever, Fever},
      {SpecialSymptomType.Chills, Chills},
      {SpecialSymptomType.Sweating, Sweating},
      {SpecialSymptomType.Virus, Virus},
      {SpecialSymptomType.Bacteria, Bacteria},
      {SpecialSymptomType.Iron_Deficiency, IronDeficiency},
      {SpecialSymptomType.Parasite, Parasite},
      {SpecialSymptomType.Fungal_Infection, FungalInfection},
      {SpecialSymptomType.High_Blood_Pressure, HighBloodPressure},
      {SpecialSymptomType.Cough, Cough},
      {SpecialSymptomType.Swollen_Glands, SwollenGlands},
      {SpecialSymptomType.Sore_Throat, SoreThroat},
      {SpecialSymptomType.Difficulty_Swallowing, DifficultySwallowing},
      {SpecialSymptomType.Hoarseness, Hoarseness},
      {SpecialSymptomType.Rapid_Heartbeat, RapidHeartbeat},
      {SpecialSymptomType.Chest_Tightness, ChestTightness},
      {SpecialSymptomType.Irregular_Heartbeat, IrregularHeartbeat},
      {SpecialSymptomType.Shortness_of_Breath, ShortnessOfBreath},
      {SpecialSymptomType.Difficulty_Breathing, DifficultyBreathing},
      {SpecialSymptomType.Wheezing, Wheezing},
      {SpecialSymptomType.Chest_Pain, ChestPain},
      {SpecialSymptomType.Throat_Cloud, ThroatCloud},
      {SpecialSymptomType.Chest_Cloud, ChestCloud},
      {SpecialSymptomType.Abdomen_Cloud, AbdomenCloud},
      {SpecialSymptomType.Abdominal_Pain, AbdominalPain},
      {SpecialSymptomType.Diarrhea, Diarrhea},
      {SpecialSymptomType.Loss_of_Appetite, LossOfAppetite},
      {SpecialSymptomType.Dizziness, Dizziness},
      {SpecialSymptomType.Panic, Panic},
      {SpecialSymptomType.Confusion, Confusion},
      {SpecialSymptomType.Restlessnes, Restlessnes},
      {SpecialSymptomType.Febrile_Seizure, FebrileSeizure},
      {SpecialSymptomType.Hypothermia, Hypothermia},
    };

    initialized = true;
  }

  /// <summary>
  /// Scans every group's list in turn. Since each symptom sits in only one list, the result does
  /// not depend on key order. A symptom in no list, including SpecialSymptomType.None, logs an
  /// error and returns None.
  /// </summary>
  public static SpecialSymptomGroup GetSymptomGroup(SpecialSymptomType symptom)
  {
    foreach (SpecialSymptomGroup group in SymptomGroups.Keys)
    {
      List<SpecialSymptomType> groupOfSymptoms = SymptomGroups[group];

      if (groupOfSymptoms.Contains(symptom))
      {
        return group;
      }
    }

    Debug.LogError("Symptom " + symptom + " doesn't belong to any group!");
    return SpecialSymptomGroup.None;
  }

  /// <summary>
  /// Example: Type3 returns 8 and Type5 returns 4. A group missing from the table, such as None,
  /// logs an error and returns 0.
  /// </summary>
  public static int GetNumberOfSymptomsInGroup(SpecialSymptomGroup group)
  {
    if (SymptomGroups.ContainsKey(group))
    {
      return SymptomGroups[group].Count;
    }
    else
    {
      Debug.LogError("No symptom group " + group + " defined!");
      return 0;
    }
  }

  /// <summary>
  /// Counts every occurrence across all special illness types. A symptom listed twice in one
  /// illness counts twice. Example: if Fever appears in three special illnesses, the result is 3.
  /// Each call enumerates every IllnessType and looks each one up, and GetInitialSymptom makes one
  /// call per symptom.
  /// </summary>
  public static int GetSymptomFrequency(SpecialSymptomType symptom)
  {
    if (symptom == SpecialSymptomType.None)
    {
      return 0;
    }

    int count = 0;
    IEnumerable<IllnessType> allIllnesses = EnumUtil.GetValues<IllnessType>();
    foreach (IllnessType type in allIllnesses)
    {
      // Only special types count. None is excluded explicitly even if IllnessManager classifies it
      // as special.
      if (!IllnessManager.IsIllnessTypeSpecial(type) || type == IllnessType.None)
      {
        continue;
      }

      // A type that IllnessManager reports as special but that does not resolve to a
      // SpecialIllness is skipped and adds nothing.
      SpecialIllness special = IllnessManager.GetIllnessByType(type) as SpecialIllness;
      if (special == null)
      {
        continue;
      }

      for (int i = 0; i < special.SpecialSymptoms.Count; i++)
      {
        if (special.SpecialSymptoms[i] == symptom)
        {
          count++;
        }
      }
    }

    return count;
  }
}
