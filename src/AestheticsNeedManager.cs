using UnityEngine;

/// <summary>
/// The hospital's beauty: the global beauty of every placed prop (plus any beauty granted on top)
/// against the beauty expected at the player's reputation. Their ratio picks the beauty quality
/// level from AestheticsDefinition.
/// </summary>
public class AestheticsNeedManager
{
    private static AestheticsNeedManager instance;

    public static AestheticsNeedManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AestheticsNeedManager();
            }
            return instance;
        }
    }

    private int extraBeauty;

    public int HospitalBeautyValue
    {
        get
        {
            int beauty = extraBeauty;
            for (int i = 0; i < PropManager.PlacedProps.Count; i++)
            {
                Prop prop = PropManager.PlacedProps[i];
                beauty += PropDefinition.GetPropGlobalBeautyValue(prop.PropType, prop.ModelVariation);
            }
            return beauty;
        }
    }

    /// <summary>
    /// Adds beauty on top of the props' beauty.
    /// </summary>
    public void UpdateHospitalBeauty(int beautyChange)
    {
        extraBeauty += beautyChange;
    }

    public int GetExpectedBaselineBeautyValue()
    {
        return AestheticsDefinition.GetExpectedBaselineBeauty(PlayerProfile.CurrentPlayer.Reputation);
    }

    /// <summary>
    /// Beauty matters once some beauty is expected.
    /// </summary>
    public bool IsNeedExpected(int expectedBeauty)
    {
        return expectedBeauty > 0;
    }

    /// <summary>
    /// The highest level whose required ratio the hospital's beauty reaches.
    /// </summary>
    public BeautyQualityLevel GetCurrentBeautyQualityLevel()
    {
        int expected = GetExpectedBaselineBeautyValue();
        float ratio = expected > 0 ? (float)HospitalBeautyValue / expected : float.MaxValue;
        BeautyQualityLevel current = AestheticsDefinition.BeautyQualityLevels[0];
        for (int i = 0; i < AestheticsDefinition.BeautyQualityLevels.Count; i++)
        {
            BeautyQualityLevel level = AestheticsDefinition.BeautyQualityLevels[i];
            if (level != null && ratio >= level.RequiredBeautyRatio)
            {
                current = level;
            }
        }
        return current;
    }

    public int GetCurrentBeautyQualityLevelIndex()
    {
        return GetCurrentBeautyQualityLevel().LevelIndex;
    }

    public bool IsMaxBeautyQuality()
    {
        return GetCurrentBeautyQualityLevelIndex() >= AestheticsDefinition.BeautyQualityLevels.Count - 1;
    }

    /// <summary>
    /// Beauty needed for the level at the current expectation.
    /// </summary>
    public int GetBeautyLevelReqBeauty(BeautyQualityLevel level)
    {
        if (level == null)
        {
            return 0;
        }
        return Mathf.CeilToInt(level.RequiredBeautyRatio * GetExpectedBaselineBeautyValue());
    }

    /// <summary>
    /// Negative below the baseline level, 0 at it, positive above it.
    /// </summary>
    public int GetCurrentHospitalAestheticsQuality()
    {
        int baseline = AestheticsDefinition.BaselineBeautyRatio != null ? AestheticsDefinition.BaselineBeautyRatio.LevelIndex : 0;
        return GetCurrentBeautyQualityLevelIndex() - baseline;
    }
}
