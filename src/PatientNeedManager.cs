/*
 * Keeps one manager per need type in a static dictionary, created on first request. Each manager
 * holds levels 0 to MaxNeedLevel, and their display names come from localization keys built from
 * the need's name. Callers get a manager through GetNeedManagerForNeed, then turn a saved integer
 * code into its level or check whether the need is expected.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quality levels patients expect of one need (drinks, toilets) at the player's reputation:
/// level 0 means the need is not expected, higher levels ask for better vending machines and
/// toilets.
/// </summary>
public class PatientNeedManager
{
    public class PatientNeedLevel
    {
        public int IntCode;
        private string nameKey;

        public PatientNeedLevel(int intCode, string nameKey)
        {
            IntCode = intCode;
            this.nameKey = nameKey;
        }

        public string GetName()
        {
            return LocalizationManager.GetText(nameKey);
        }
    }

    public const int MaxNeedLevel = 3;

    private static Dictionary<PatientNeedType, PatientNeedManager> managers = new Dictionary<PatientNeedType, PatientNeedManager>();

    public PatientNeedType NeedType;
    private List<PatientNeedLevel> needLevels = new List<PatientNeedLevel>();

    public PatientNeedManager(PatientNeedType needType)
    {
        NeedType = needType;
        // For Toilet, level 2 gets the key PATIENT_NEED_TOILET_LEVEL_2.
        string typeName = needType.ToString().ToUpperInvariant();
        // The bound is inclusive, so each level's list index equals its IntCode.
        for (int i = 0; i <= MaxNeedLevel; i++)
        {
            needLevels.Add(new PatientNeedLevel(i, "PATIENT_NEED_" + typeName + "_LEVEL_" + i));
        }
    }

    public static PatientNeedManager GetNeedManagerForNeed(PatientNeedType needType)
    {
        PatientNeedManager manager;
        // Later calls for the same need reuse this instance.
        if (!managers.TryGetValue(needType, out manager))
        {
            manager = new PatientNeedManager(needType);
            managers[needType] = manager;
        }
        return manager;
    }

    public static Sprite GetNeedIcon(PatientNeedType needType)
    {
        if (ResourcesManager.Instance == null)
        {
            return null;
        }
        // Any need other than Toilet gets the drinks icon.
        return needType == PatientNeedType.Toilet ? ResourcesManager.Instance.ToiletNeedSprite : ResourcesManager.Instance.DrinksNeedSprite;
    }

    /// <summary>
    /// Null for a code outside 0..MaxNeedLevel.
    /// </summary>
    public PatientNeedLevel GetNeedLevelFromIntCode(int intCode)
    {
        return intCode >= 0 && intCode < needLevels.Count ? needLevels[intCode] : null;
    }

    public bool IsNeedExpected(int intCode)
    {
        // Only the sign is checked here, with no upper bound.
        return intCode > 0;
    }
}
