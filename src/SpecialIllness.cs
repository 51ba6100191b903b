/*
 * Models an illness of the Special class, identified by a symptom list that is kept sorted, and
 * answers symptom questions against that list. The static GetIllnessDecisionSelection builds the
 * diagnosis choices. It puts the real illness first, then adds every other special illness from
 * IllnessManager that passes IsIllnessValidChoiceForDecision for the found symptoms and the
 * treatments received. Group lookups and frequency counts come from SpecialSymptomManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialIllness : Illness
{
  public List<SpecialSymptomType> SpecialSymptoms;
  public RoomType TreatmentRoom;

  /// <summary>
  /// The base gets an empty description, zero numbers and nulls, and only the name, type and
  /// IllnessClass.Special carry over. A null symptom list becomes an empty one. A non-null list is
  /// stored by reference and sorted in place, so the caller's list is reordered too.
  /// </summary>
  public SpecialIllness(string name, IllnessType type, List<SpecialSymptomType> coloredSymptoms = null, RoomType treatmentRoom = RoomType.Pharmacy)
  : base(name, string.Empty, type, 0, 0, 0, 0, null, null, IllnessClass.Special)
  {
    SpecialSymptoms = coloredSymptoms;
    if (SpecialSymptoms == null)
    {
      SpecialSymptoms = new List<SpecialSymptomType>();
    }

    // Sorts ascending by the enum's integer value. GetInitialSymptom keeps the first symptom among
    // equal frequencies, so this order decides its ties.
    SpecialSymptoms.Sort(delegate (SpecialSymptomType s1, SpecialSymptomType s2)
    {
      return ((int)s1).CompareTo((int)s2);
    });

    TreatmentRoom = treatmentRoom;
  }

  /// <summary>
  /// Returns the room passed to the constructor, which is Pharmacy when none was given.
  /// </summary>
  public override RoomType TreatmentRoomType
  {
    get
    {
      return TreatmentRoom;
    }
  }

  /// <summary>
  /// Returns an empty list when nothing has been found yet. A null foundSymptoms throws here. If
  /// realIllness is not a SpecialIllness, realSpecial is null and every candidate is rejected, so
  /// the result holds only realIllness.
  /// </summary>
  public static List<Illness> GetIllnessDecisionSelection(Illness realIllness, List<SpecialSymptomType> foundSymptoms, List<TreatmentType> treatmentsReceived)
  {
    List<Illness> SpecialIllnessChoices = new List<Illness>();

    if (foundSymptoms.Count == 0)
    {
      return SpecialIllnessChoices;
    }

    SpecialIllnessChoices.Add(realIllness);

    SpecialIllness realSpecial = realIllness as SpecialIllness;
    for (int i = 0; i < IllnessManager.SpecialIllnesses.Count; i++)
    {
      IllnessType specialIllnessType = IllnessManager.SpecialIllnesses[i];
      // Skipped so the real illness, already added first, is not listed twice.
      if (specialIllnessType == realIllness.IllnessType)
      {
        continue;
      }

      Illness illness = IllnessManager.GetIllnessByType(specialIllnessType);
      SpecialIllness machingSpecial = illness as SpecialIllness;
      if (IsIllnessValidChoiceForDecision(machingSpecial, realSpecial, foundSymptoms, treatmentsReceived))
      {
        SpecialIllnessChoices.Add(illness);
      }
    }

    return SpecialIllnessChoices;
  }

  /// <summary>
  /// Example: found = {Fever}, and one treatment examined {Fever, Cough}. A candidate with Fever
  /// and Cough fails the second loop, because Cough was examined but not found. A candidate with
  /// only Fever and Chills passes.
  /// </summary>
  static bool IsIllnessValidChoiceForDecision(SpecialIllness possible, SpecialIllness real, List<SpecialSymptomType> foundSymptoms, List<TreatmentType> treatmentsReceived)
  {
    if (possible == null || real == null)
    {
      return false;
    }

    // Fail if the possible illness lacks any of the found symptoms
    for (int j = 0; j < foundSymptoms.Count; j++)
    {
      if (!possible.HasSymptom(foundSymptoms[j]))
      {
        return false;
      }
    }

    // Every symptom examined by a received treatment must be present in the possible illness exactly when it was found
    for (int k = 0; k < treatmentsReceived.Count; k++)
    {
      List<SpecialSymptomType> examined = TreatmentManager.GetTreatmentExaminedSymptoms(treatmentsReceived[k]);

      for (int l = 0; l < examined.Count; l++)
      {
        bool possessesExaminedSymptom = possible.HasSymptom(examined[l]);
        bool foundExaminedSymptom = foundSymptoms.Contains(examined[l]);
        if (possessesExaminedSymptom != foundExaminedSymptom)
        {
          return false;
        }
      }
    }

    return true;
  }

  /// <summary>
  /// Order does not matter, because each side's groups are sorted before the element-by-element
  /// compare. For example, [Fever, Cough] and [Hoarseness, Chills] both give groups {Type6, Type7}
  /// and match. Null lists or lists of different lengths never match.
  /// </summary>
  public static bool DoGroupsMatch(List<SpecialSymptomType> symptoms1, List<SpecialSymptomType> symptoms2)
  {
    if (symptoms1 == null || symptoms2 == null)
    {
      return false;
    }

    if (symptoms1.Count != symptoms2.Count)
    {
      return false;
    }

    List<SpecialSymptomGroup> group1 = new List<SpecialSymptomGroup>();
    for (int i = 0; i < symptoms1.Count; i++)
    {
      group1.Add(SpecialSymptomManager.GetSymptomGroup(symptoms1[i]));
    }

    List<SpecialSymptomGroup> group2 = new List<SpecialSymptomGroup>();
    for (int i = 0; i < symptoms2.Count; i++)
    {
      group2.Add(SpecialSymptomManager.GetSymptomGroup(symptoms2[i]));
    }

    group1.Sort();
    group2.Sort();

    for (int i = 0; i < group1.Count; i++)
    {
      if (group1[i] != group2[i])
        return false;
    }

    return true;
  }

  public bool HasSymptom(SpecialSymptomType symptom)
  {
    for (int i = 0; i < SpecialSymptoms.Count; i++)
    {
      if (SpecialSymptoms[i] == symptom)
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// An empty list returns true.
  /// </summary>
  public bool AllSymptomsPresent(List<SpecialSymptomType> symptoms)
  {
    for (int i = 0; i < symptoms.Count; i++)
    {
      if (!HasSymptom(symptoms[i]))
      {
        return false;
      }
    }

    return true;
  }

  /// <summary>
  /// True when any of this illness's symptoms shares a group with the given symptom, even if the
  /// symptom itself is absent.
  /// </summary>
  public bool HasSymptomGroup(SpecialSymptomType symptom)
  {
    SpecialSymptomGroup group = SpecialSymptomManager.GetSymptomGroup(symptom);
    for (int i = 0; i < SpecialSymptoms.Count; i++)
    {
      if (SpecialSymptomManager.GetSymptomGroup(SpecialSymptoms[i]) == group)
      {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Always returns a new list in the stored sorted order. A null foundSymptoms means nothing is
  /// found, so every symptom is returned.
  /// </summary>
  public List<SpecialSymptomType> GetUndiscoveredSymptoms(List<SpecialSymptomType> foundSymptoms)
  {
    List<SpecialSymptomType> undiscovered = new List<SpecialSymptomType>();
    if (foundSymptoms == null)
    {
      undiscovered.AddRange(SpecialSymptoms);
    }
    else
    {
      for (int i = 0; i < SpecialSymptoms.Count; i++)
      {
        if (!foundSymptoms.Contains(SpecialSymptoms[i]))
        {
          undiscovered.Add(SpecialSymptoms[i]);
        }
      }
    }

    return undiscovered;
  }

  /// <summary>
  /// Picks the symptom that the most special illnesses share. Because the comparison is strict, a
  /// tie goes to the earliest symptom in sorted order. Starting at -1 means the first symptom is
  /// taken even when its frequency is 0. An empty symptom list throws at index 0.
  /// </summary>
  public SpecialSymptomType GetInitialSymptom()
  {
    int frequency = -1;
    SpecialSymptomType initial = SpecialSymptoms[0];
    for (int i = 0; i < SpecialSymptoms.Count; i++)
    {
      SpecialSymptomType symptom = SpecialSymptoms[i];
      int newFrequency = SpecialSymptomManager.GetSymptomFrequency(symptom);
      if (newFrequency > frequency)
      {
        frequency = newFrequency;
        initial = symptom;
      }
    }

    return initial;
  }

  /// <summary>
  /// Removes the initial symptom from a copy and picks one of the rest with the Choose extension.
  /// The generator is seeded with the illness type, so the same illness gets the same pick on every
  /// call.
  /// </summary>
  public SpecialSymptomType GetSpecialTreatmentSymptom()
  {
    SpecialSymptomType initial = GetInitialSymptom();
    List<SpecialSymptomType> symptomsToChooseFrom = new List<SpecialSymptomType>(SpecialSymptoms);
    symptomsToChooseFrom.Remove(initial);

    System.Random rand = new System.Random((int)IllnessType);

    return symptomsToChooseFrom.Choose(rand);
  }
}
