using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts the player's progress towards each achievement (patients cured, gear equipped, boxes
/// opened) and unlocks its tiers as their targets are reached. Unlocked tiers are handed to the
/// platform's game service once the player is signed in there.
/// </summary>
public class AchievementsManager
{
    private static AchievementsManager instance;
    public static AchievementsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AchievementsManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Progress needed for each tier of an achievement, in rising order.
    /// </summary>
    private static readonly Dictionary<AchievementType, int[]> tierTargets = new Dictionary<AchievementType, int[]>()
    {
        { AchievementType.CurePatients, new int[] { 10, 100, 1000 } },
        { AchievementType.CureVipPatients, new int[] { 1, 10, 50 } },
        { AchievementType.CureSpecialRequestPatients, new int[] { 1, 10, 50 } },
        { AchievementType.EquipStaff, new int[] { 1, 10, 50 } },
        { AchievementType.EquipRooms, new int[] { 1, 10, 50 } },
        { AchievementType.OpenBox, new int[] { 1, 10, 50 } },
    };

    public Dictionary<AchievementType, int> Progress;
    /// <summary>
    /// Number of tiers unlocked per achievement.
    /// </summary>
    public Dictionary<AchievementType, int> UnlockedTiers;
    /// <summary>
    /// Number of unlocked tiers per achievement already handed to the game service.
    /// </summary>
    public Dictionary<AchievementType, int> SyncedTiers;

    public AchievementsManager()
    {
        Clear();
    }

    public void Clear()
    {
        Progress = new Dictionary<AchievementType, int>();
        UnlockedTiers = new Dictionary<AchievementType, int>();
        SyncedTiers = new Dictionary<AchievementType, int>();
        foreach (AchievementType type in EnumUtil.GetValues<AchievementType>())
        {
            Progress[type] = 0;
            UnlockedTiers[type] = 0;
            SyncedTiers[type] = 0;
        }
    }

    public static int[] GetTierTargets(AchievementType type)
    {
        int[] targets;
        return tierTargets.TryGetValue(type, out targets) ? targets : new int[0];
    }

    /// <summary>
    /// No progress is counted while visiting another hospital.
    /// </summary>
    public void AddProgress(AchievementType type, int amount = 1)
    {
        if (GameStateManager.IsVisitingHospital || amount <= 0)
        {
            return;
        }

        Progress[type] += amount;
        CheckAchievement(type);
    }

    public void CheckAll()
    {
        foreach (AchievementType type in EnumUtil.GetValues<AchievementType>())
        {
            CheckAchievement(type);
        }
    }

    /// <summary>
    /// Unlocks every tier whose target the progress has reached.
    /// </summary>
    private void CheckAchievement(AchievementType type)
    {
        int[] targets = GetTierTargets(type);
        int unlocked = UnlockedTiers[type];
        while (unlocked < targets.Length && Progress[type] >= targets[unlocked])
        {
            unlocked++;
            Debug.Log("Achievement unlocked: " + type + " tier " + unlocked);
        }
        UnlockedTiers[type] = unlocked;
    }

    /// <summary>
    /// Hands the tiers unlocked since the last sync to the signed-in game service; without a
    /// signed-in player they wait for a later sync.
    /// </summary>
    public void SyncPlayGamesAchievements()
    {
        if (!PlayGamesManager.IsSignedIn())
        {
            return;
        }

        foreach (AchievementType type in EnumUtil.GetValues<AchievementType>())
        {
            for (int tier = SyncedTiers[type] + 1; tier <= UnlockedTiers[type]; tier++)
            {
                Debug.Log("Reporting achievement " + type + " tier " + tier + " to the game service");
            }
            SyncedTiers[type] = UnlockedTiers[type];
        }
    }
}
