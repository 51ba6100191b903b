/*
 * Builds two fixed tables once, in the static constructor of AestheticsDefinition. The first maps
 * reputation anchors to expected beauty. The second holds beauty quality tiers, each a
 * BeautyQualityLevel with a minimum beauty ratio, treatment bonuses and an icon name. The
 * constructor stamps each tier with its list position so that name, description and icon lookups
 * can use it. GetExpectedBaselineBeauty interpolates the anchor table in whole steps, and
 * GetBeautyQualityLevel gives bounds-checked access to the tiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpectedBeautyWeek {
    public long ReputationNeeded;
    public int ExpectedBeauty;

    public ExpectedBeautyWeek(long reputationNeeded, int expectedBeauty) {
        ReputationNeeded = reputationNeeded;
        ExpectedBeauty = expectedBeauty;
    }
}

public class BeautyQualityLevel {
    /// <summary>
    /// Position in AestheticsDefinition.BeautyQualityLevels, set by that class's static constructor
    /// rather than by this constructor, so it stays 0 for instances built elsewhere.
    /// </summary>
    public int LevelIndex;
    public float RequiredBeautyRatio;
    public float TreatmentHappinessBonus;
    public float TreatmentHealthBonus;
    public float TreatmentIncomeBonus;
    public bool IsBaseline;
    public readonly string IconName;
    public bool IsVeryGood;

    public BeautyQualityLevel(float requiredBeautyRatio, float happinessBonus = 0f, float healthBonus = 0f, float incomeBonus = 0f, bool isBaseline = false, string iconName = "", bool isVeryGood = false) {
        RequiredBeautyRatio = requiredBeautyRatio;
        TreatmentHappinessBonus = happinessBonus;
        TreatmentHealthBonus = healthBonus;
        TreatmentIncomeBonus = incomeBonus;
        IsBaseline = isBaseline;
        IconName = iconName;
        IsVeryGood = isVeryGood;
    }

    public string GetName() {
        List<string> levelNames = LocalizationKeys.BeautyLevelNames;
        // Clamping stops an out-of-range index from throwing and falls back to the first or last
        // localization key instead.
        int index = Mathf.Clamp(LevelIndex, 0, levelNames.Count - 1);
        return LocalizationManager.GetText(levelNames[index]);
    }

    public string GetDescription() {
        List<string> levelDescriptions = LocalizationKeys.BeautyLevelDescriptions;
        int index = Mathf.Clamp(LevelIndex, 0, levelDescriptions.Count - 1);
        return LocalizationManager.GetText(levelDescriptions[index]);
    }

    public Sprite GetIcon() {
        return ResourcesManager.Instance.GetBeautyLevelIcon(IconName);
    }
}

public class AestheticsDefinition {
    /// <summary>
    /// Anchors in ascending ReputationNeeded order; GetExpectedBaselineBeauty relies on this order
    /// to find the band a reputation falls in.
    /// </summary>
    private static List<ExpectedBeautyWeek> expectedBeautyWeeks;
    /// <summary>
    /// Number of flat steps each band between two anchors is split into; both the reputation step
    /// and the beauty increment are integer-divided by it.
    /// </summary>
    public static int stepsPerWeek = 6;
    public static List<BeautyQualityLevel> BeautyQualityLevels;

    /// <summary>
    /// The tier flagged IsBaseline, which in the current table is the third entry with ratio 1. If
    /// several were flagged the last would win, and it stays null if none is.
    /// </summary>
    public static BeautyQualityLevel BaselineBeautyRatio;

    /// <summary>
    /// Both tables must exist before the loop, which assigns LevelIndex and picks the baseline from
    /// BeautyQualityLevels.
    /// </summary>
    static AestheticsDefinition() {
        InitExpectedBeautyWeeks();
        InitBeautyQualityLevels();

        for (int i = 0; i < BeautyQualityLevels.Count; i++) {
            if(BeautyQualityLevels[i] != null) {
                BeautyQualityLevels[i].LevelIndex = i;
                if (BeautyQualityLevels[i].IsBaseline) {
                    BaselineBeautyRatio = BeautyQualityLevels[i];
                }
            }
        }
    }

    private static void InitExpectedBeautyWeeks() {
        List<ExpectedBeautyWeek> expectedBeauties = new List<ExpectedBeautyWeek>();

        expectedBeauties.Add(new ExpectedBeautyWeek(300, 105));
        expectedBeauties.Add(new ExpectedBeautyWeek(900, 230));
        expectedBeauties.Add(new ExpectedBeautyWeek(1700, 330));
        expectedBeauties.Add(new ExpectedBeautyWeek(3000, 600));
        expectedBeauties.Add(new ExpectedBeautyWeek(5000, 670));
        expectedBeauties.Add(new ExpectedBeautyWeek(6500, 830));
        expectedBeauties.Add(new ExpectedBeautyWeek(9000, 900));
        expectedBeauties.Add(new ExpectedBeautyWeek(11000, 1300));
        expectedBeauties.Add(new ExpectedBeautyWeek(14000, 1450));
        expectedBeauties.Add(new ExpectedBeautyWeek(20000, 2300));
        expectedBeauties.Add(new ExpectedBeautyWeek(31000, 2900));
        expectedBeauties.Add(new ExpectedBeautyWeek(40000, 3600));
        expectedBeautyWeeks = expectedBeauties;
    }

    private static void InitBeautyQualityLevels() {
        List<BeautyQualityLevel> levels = new List<BeautyQualityLevel>();
        // Tiers are listed by ascending RequiredBeautyRatio from 0 to 3, so list position and
        // LevelIndex grow with quality; entries from silver_circle up are flagged IsVeryGood.
        levels.Add(new BeautyQualityLevel(0f, -0.05f, 0f, 0f, false, "bad_medal", false));
        levels.Add(new BeautyQualityLevel(0.8f, -0.025f, 0f, 0f, false, "bad_circle", false));
        levels.Add(new BeautyQualityLevel(1f, 0f, 0f, 0f, true, "bronze_circle", false));
        levels.Add(new BeautyQualityLevel(1.25f, 0.025f, 0f, 0.025f, false, "bronze_medal", false));
        levels.Add(new BeautyQualityLevel(1.50f, 0.025f, 0f, 0.05f, false, "bronze_star", false));
        levels.Add(new BeautyQualityLevel(1.75f, 0.025f, 0.025f, 0.05f, false, "silver_circle", true));
        levels.Add(new BeautyQualityLevel(2f, 0.05f, 0.025f, 0.075f, false, "silver_medal", true));
        levels.Add(new BeautyQualityLevel(2.25f, 0.05f, 0.025f, 0.1f, false, "silver_star", true));
        levels.Add(new BeautyQualityLevel(2.5f, 0.05f, 0.05f, 0.1f, false, "gold_circle", true));
        levels.Add(new BeautyQualityLevel(2.75f, 0.075f, 0.05f, 0.15f, false, "gold_medal", true));
        levels.Add(new BeautyQualityLevel(3f, 0.075f, 0.075f, 0.2f, false, "gold_star", true));
        BeautyQualityLevels = levels;
    }

    /// <summary>
    /// Expected decor rises in stepsPerWeek flat steps between anchors. Example: reputation 600
    /// gives a band of 300..900 and a step of 100 reputation, which is step 3, so 105 + 3 * 20 =
    /// 165. Reputation below 300 uses the first anchor's 105. Reputation of 40000 or more
    /// uses the last anchor.
    /// </summary>
    public static int GetExpectedBaselineBeauty(long reputation) {
        int levelIndex = 0;
        if(reputation < expectedBeautyWeeks[0].ReputationNeeded) {
            return expectedBeautyWeeks[0].ExpectedBeauty;
        }
        for(; levelIndex < expectedBeautyWeeks.Count; levelIndex++) {
            // Testing for the last index before the band test means the loop only breaks while
            // levelIndex + 1 is still valid, so the interpolation below never reads past the list.
            if(levelIndex == expectedBeautyWeeks.Count - 1) {
                return expectedBeautyWeeks[levelIndex].ExpectedBeauty;
            }
            if(reputation >= expectedBeautyWeeks[levelIndex].ReputationNeeded && reputation < expectedBeautyWeeks[levelIndex + 1].ReputationNeeded) {
                break;
            }
        }
        long reputationStepProgess = reputation - expectedBeautyWeeks[levelIndex].ReputationNeeded;
        // Both divisions truncate. For reputation 2999 the band is 1700..3000, stepSize is 1300 /
        // 6 = 216 and 1299 / 216 = 6, so the result is 330 + 6 * 45 = 600, the next anchor's
        // value, before 3000 is reached.
        long stepSize = (expectedBeautyWeeks[levelIndex + 1].ReputationNeeded - expectedBeautyWeeks[levelIndex].ReputationNeeded) / stepsPerWeek;
        int currentStepIndex = (int)(reputationStepProgess / stepSize);
        int expectedLevelDiff = (expectedBeautyWeeks[levelIndex + 1].ExpectedBeauty - expectedBeautyWeeks[levelIndex].ExpectedBeauty) / stepsPerWeek;
        return expectedBeautyWeeks[levelIndex].ExpectedBeauty + currentStepIndex * expectedLevelDiff;
    }
    
    /// <summary>
    /// Returns null instead of throwing for an index outside the tier list.
    /// </summary>
    public static BeautyQualityLevel GetBeautyQualityLevel(int index) {
        if(index < 0 || index >= BeautyQualityLevels.Count) {
            return null;
        }
        return BeautyQualityLevels[index];
    }
}
