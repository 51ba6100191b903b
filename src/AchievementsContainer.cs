/*
 * Saves an AchievementsManager's three per-achievement dictionaries under JSON names and later
 * writes them back into a manager. The snapshot constructor copies each dictionary, so later
 * progress does not change what is being saved. The parameterless constructor is left for the
 * deserializer. Restoring only overwrites keys the manager already holds, so the manager must be
 * seeded first, as its Clear seeds every type with 0.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Saved achievement state: the progress, unlocked tiers and synced tiers of each achievement.
/// </summary>
public class AchievementsContainer
{
    [JsonProperty("progress")]
    public Dictionary<AchievementType, int> Progress;
    [JsonProperty("unlocked_tiers")]
    public Dictionary<AchievementType, int> UnlockedTiers;
    [JsonProperty("synced_tiers")]
    public Dictionary<AchievementType, int> SyncedTiers;

    [JsonConstructor]
    public AchievementsContainer()
    {
    }

    public AchievementsContainer(AchievementsManager manager)
    {
        // With no manager all three stay null, and restoring such a container changes nothing.
        if (manager == null)
        {
            return;
        }

        Progress = new Dictionary<AchievementType, int>(manager.Progress);
        UnlockedTiers = new Dictionary<AchievementType, int>(manager.UnlockedTiers);
        SyncedTiers = new Dictionary<AchievementType, int>(manager.SyncedTiers);
    }

    /// <summary>
    /// Only achievement types the manager knows are restored.
    /// </summary>
    public void InitAchievementsManager(AchievementsManager manager)
    {
        if (manager == null)
        {
            return;
        }

        CopyKnownValues(Progress, manager.Progress);
        CopyKnownValues(UnlockedTiers, manager.UnlockedTiers);
        CopyKnownValues(SyncedTiers, manager.SyncedTiers);
    }

    private static void CopyKnownValues(Dictionary<AchievementType, int> saved, Dictionary<AchievementType, int> target)
    {
        if (saved == null)
        {
            return;
        }
        foreach (KeyValuePair<AchievementType, int> pair in saved)
        {
            // Types missing from the save keep the manager's current value.
            if (target.ContainsKey(pair.Key))
            {
                target[pair.Key] = pair.Value;
            }
        }
    }
}
