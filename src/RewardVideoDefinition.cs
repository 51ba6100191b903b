/*
 * Holds rewarded-video tuning values and the per-type cap on available videos, where -1 means no
 * cap; Init lets server settings override the diamond reward and existing caps.
 */
using System.Collections.Generic;

public class RewardVideoDefinition
{
    /// <summary>
    /// Not const, so Init can replace it with the server value.
    /// </summary>
    public static int RVDiamondRewardVideo = 2;

    /// <summary>
    /// Seconds between refills, used with AddSeconds: 18000 s is five hours.
    /// </summary>
    public const float RVIncrementInterval = 18000;

    public const int RVUpgradeTimeValue = 2;
    public const int RVConstructionTimeValue = 2;
    public const float RVStaffMemberStatsBoost = 0.2f;
    public const int RVBlueprintRewardAmount = 1;

    public const int RVMedicalProductionTimeValue = 2;

    public const bool HideRvButtonsDuringTutorial = true;

    /// <summary>
    /// Caps of -1 are treated by MobusiImplementation as unlimited: the count is pinned to 1.
    /// </summary>
    private static readonly Dictionary<RewardVideoType, int> MaxVideosPerType = new Dictionary<RewardVideoType, int>()
    {
        {RewardVideoType.BlueprintReward, 4},
        {RewardVideoType.DiamondReward, 4},
        {RewardVideoType.MedicalProductionTime, 4},
        {RewardVideoType.RoomConstructionTime, 4},
        {RewardVideoType.RoomUpgrade, 4},
        {RewardVideoType.StaffStatsBoost, -1},
        {RewardVideoType.Cheater, -1},
    };

    /// <summary>
    /// Types absent from the table, such as RewardVideoType.None, also report -1.
    /// </summary>
    public static int GetMaxRVsOfType(RewardVideoType videoType)
    {
        if (MaxVideosPerType.ContainsKey(videoType))
        {
            return MaxVideosPerType[videoType];
        }

        return -1;
    }

    /// <summary>
    /// Overrides only caps for types already in the table, ignoring unknown types from the
    /// settings; the diamond reward changes only when a value is present.
    /// </summary>
    public static void Init(RewardVideoSettingsResponseData rewardVideoSettings)
    {
        if (rewardVideoSettings.RVDiamondReward.HasValue)
        {
            RVDiamondRewardVideo = rewardVideoSettings.RVDiamondReward.Value;
        }

        if (rewardVideoSettings.MaxVideosPerType != null)
        {
            foreach (var inst in rewardVideoSettings.MaxVideosPerType)
            {
                if (MaxVideosPerType.ContainsKey(inst.Key))
                {
                    MaxVideosPerType[inst.Key] = inst.Value;
                }
            }
        }
    }
}
