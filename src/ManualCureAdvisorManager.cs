/*
 * Produces the manual-cure advisor's remarks for patients with a SpecialIllness. A static
 * constructor loads localized comment lists once. GetRandomFreeAdvisorString then either names the
 * illness, hints at the body area of a symptom not yet found, or gives an unhelpful remark. The
 * choice is seeded from the advisor index and the patient's state, so repeated calls for an
 * unchanged patient return the same text.
 */
using System.Collections.Generic;

public class ManualCureAdvisorManager
{
    /// <summary>
    /// Maps each of seven symptom groups to one or two localized hints;
    /// GetRandomTreatmentSuggestionString returns an empty string for a group with no entry.
    /// </summary>
    private static Dictionary<SpecialSymptomGroup, List<string>> SymptomGroupComments;
    private static List<string> UselessComments;

    private static List<string> AdvisorNames;

    /// <summary>
    /// Runs once, on first use of the class, so each LocalizationManager.GetText result is fixed at
    /// that moment and later calls reuse the stored strings.
    /// </summary>
    static ManualCureAdvisorManager()
    {
        SymptomGroupComments = new Dictionary<SpecialSymptomGroup, List<string>>
        {
            {
                SpecialSymptomGroup.Body_Head,
                new List<string>
                {
                    LocalizationManager.GetText("MANUALCURE_ADVISOR_BODY_HEAD_01_TEXT"),
                    LocalizationManager.GetText("MANUALCURE_ADVISOR_BODY_HEAD_02_TEXT")
                }
            },
            {
                SpecialSymptomGroup.Body_Lab,
                new List<string>
                {
                    LocalizationManager.GetText("MANUALCURE_ADVISOR_BODY_LAB_01_TEXT"),
                    LocalizationManager.GetText("MANUALCURE_ADVISOR_BODY_LAB_02_TEXT")
                }
            },
            {
                SpecialSymptomGroup.Body_Chest,
                new List<string>
                {
                    LocalizationManager.GetText("MANUALCURE_ADVISOR_BODY_CHEST_01_TEXT"),
                    LocalizationManager.GetText("MANUALCURE_ADVISOR_BODY_CHEST_02_TEXT")
                }
            },
            {
                SpecialSymptomGroup.Body_General,
                new List<string>
                {
                    LocalizationManager.GetText("MANUALCURE_ADVISOR_BODY_GENERAL_01_TEXT")
                }
            },
            {
                SpecialSymptomGroup.Body_Abdomen,
                new List<string>
                {
                    LocalizationManager.GetText("MANUALCURE_ADVISOR_BODY_ABDOMEN_01_TEXT"),
                    LocalizationManager.GetText("MANUALCURE_ADVISOR_BODY_ABDOMEN_02_TEXT")
                }
            },
            {
                SpecialSymptomGroup.Body_Temp,
                new List<string>
                {
                    LocalizationManager.GetText("MANUALCURE_ADVISOR_BODY_TEMP_01_TEXT"),
                    LocalizationManager.GetText("MANUALCURE_ADVISOR_BODY_TEMP_02_TEXT")
                }
            },
            {
                SpecialSymptomGroup.Throat,
                new List<string>
                {
                    LocalizationManager.GetText("MANUALCURE_ADVISOR_BODY_THROAT_01_TEXT"),
                    LocalizationManager.GetText("MANUALCURE_ADVISOR_BODY_THROAT_02_TEXT")
                }
            }
        };

        UselessComments = new List<string>
        {
            LocalizationManager.GetText("MANUALCURE_ADVISOR_USELESS_01_TEXT"),
            LocalizationManager.GetText("MANUALCURE_ADVISOR_USELESS_02_TEXT"),
            LocalizationManager.GetText("MANUALCURE_ADVISOR_USELESS_03_TEXT"),
            LocalizationManager.GetText("MANUALCURE_ADVISOR_USELESS_04_TEXT"),
            LocalizationManager.GetText("MANUALCURE_ADVISOR_USELESS_05_TEXT"),
            LocalizationManager.GetText("MANUALCURE_ADVISOR_USELESS_06_TEXT"),
            LocalizationManager.GetText("MANUALCURE_ADVISOR_USELESS_07_TEXT"),
            LocalizationManager.GetText("MANUALCURE_ADVISOR_USELESS_08_TEXT"),
            LocalizationManager.GetText("MANUALCURE_ADVISOR_USELESS_09_TEXT")
        };

        AdvisorNames = new List<string>
        {
            "Ryan Anderson",
            "Victor Iverson",
            "Naomi Knowles"
        };
    }


    /// <summary>
    /// Any index at or beyond the name count returns an empty string.
    /// </summary>
    public static string GetAdvisorName(int advisorIndex)
    {
        if (advisorIndex < AdvisorNames.Count)
        {
            return AdvisorNames[advisorIndex];
        }

        return string.Empty;
    }

    public static string GetRandomFreeAdvisorString(Patient patient, int advisorIndex)
    {
        if (patient == null)
        {
            return string.Empty;
        }

        var illness = patient.Illness as SpecialIllness;
        if (illness == null)
        {
            return string.Empty;
        }

        // The seed adds the character code of the name's first letter to the counts; for example,
        // advisor 1, 2 treatments, 3 symptoms and a name starting with 'A' (65) give 71, and the
        // same seed always repeats the same draws.
        int seed = advisorIndex + patient.TreatmentsReceived.Count + patient.SpecialSymptoms.Count + patient.Name[0];
        System.Random random = new System.Random(seed);
        // Drawn before any branch, so the suggestion and useless picks continue the sequence of
        // this one Random.
        double prob = random.NextDouble();

        // When the patient has shown as many symptoms as the illness has, the advisor names the
        // illness outright.
        if (patient.SpecialSymptoms.Count == illness.SpecialSymptoms.Count)
        {
            return GetCorrectDecisionString(patient);
        }

        // With symptoms still missing, about 35 percent of draws (prob above 0.65) give a hint.
        // The rest fall through to a useless remark, as does any case where the patient has more
        // symptoms than the illness lists.
        if (patient.SpecialSymptoms.Count < illness.SpecialSymptoms.Count && prob > 0.65)
        {
            return GetRandomTreatmentSuggestionString(patient, random);
        }

        return GetRandomUselessAdvisorString(patient, random);
    }

    static string GetRandomTreatmentSuggestionString(Patient patient, System.Random random)
    {
        var illness = patient.Illness as SpecialIllness;
        if (illness == null)
        {
            return string.Empty;
        }

        // Hints come only from symptoms the patient has not yet shown; when none are left, the
        // result is an empty string.
        var undiscoveredSymptoms = illness.GetUndiscoveredSymptoms(patient.SpecialSymptoms);
        if(undiscoveredSymptoms.Count == 0)
        {
            return string.Empty;
        }

        // One random undiscovered symptom is mapped to its group, then one of that group's
        // comments is chosen; Body_General has a single comment, so it always gives the same text.
        SpecialSymptomGroup symptomGroup = SpecialSymptomManager.GetSymptomGroup(undiscoveredSymptoms.Choose(random));

        if (SymptomGroupComments.ContainsKey(symptomGroup))
        {
            return SymptomGroupComments[symptomGroup].Choose(random);
        }

        return string.Empty;
    }

    public static string GetCorrectDecisionString(Patient patient)
    {
        if (patient == null)
        {
            return string.Empty;
        }

        var illness = patient.Illness as SpecialIllness;
        if(illness == null)
        {
            return string.Empty;
        }

        // The localized template receives the illness name as its first format argument.
        return string.Format(LocalizationManager.GetText("MANUALCURE_ADVISOR_ILLNESS_IS_TEXT"), illness.Name);
    }

    /// <summary>
    /// Picks one of the nine generic remarks using the caller's seeded Random.
    /// </summary>
    static string GetRandomUselessAdvisorString(Patient patient, System.Random random)
    {
        return UselessComments.Choose(random);
    }
}
