using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The reputation ranks and what reaching one does: patients expect better drinks and toilets, and
/// the player gets a gift box and the rank-up dialog.
/// </summary>
public static class PlayerReputationManager
{
    /// <summary>
    /// Ranks in rising order of required reputation; the first starts at 0.
    /// </summary>
    private static readonly List<PlayerReputationLevel> reputationLevels = new List<PlayerReputationLevel>()
    {
        CreateLevel(1, 0, 0, 0),
        CreateLevel(2, 25, 1, 0),
        CreateLevel(3, 75, 1, 1),
        CreateLevel(4, 150, 2, 1),
        CreateLevel(5, 300, 2, 2),
        CreateLevel(6, 600, 3, 2),
        CreateLevel(7, 1200, 3, 3),
        CreateLevel(8, 2500, 3, 3),
        CreateLevel(9, 5000, 3, 3),
        CreateLevel(10, 10000, 3, 3),
    };

    private static PlayerReputationLevel CreateLevel(int rank, int requiredReputation, int drinksQuality, int toiletQuality)
    {
        Dictionary<PatientNeedType, int> expectations = new Dictionary<PatientNeedType, int>()
        {
            { PatientNeedType.Drinks, drinksQuality },
            { PatientNeedType.Toilet, toiletQuality },
        };
        return new PlayerReputationLevel("REPUTATION_LEVEL_NAME_" + rank, requiredReputation, expectations);
    }

    /// <summary>
    /// The highest rank whose required reputation has been reached.
    /// </summary>
    public static PlayerReputationLevel GetPlayerReputationLevel(long reputation)
    {
        PlayerReputationLevel result = reputationLevels[0];
        for (int i = 1; i < reputationLevels.Count; i++)
        {
            if (reputation < reputationLevels[i].RequiredReputation)
            {
                break;
            }
            result = reputationLevels[i];
        }
        return result;
    }

    /// <summary>
    /// The rank after the current one; the top rank is its own next rank.
    /// </summary>
    public static PlayerReputationLevel GetPlayerNextReputationLevel(long reputation)
    {
        for (int i = 0; i < reputationLevels.Count; i++)
        {
            if (reputation < reputationLevels[i].RequiredReputation)
            {
                return reputationLevels[i];
            }
        }
        return reputationLevels[reputationLevels.Count - 1];
    }

    /// <summary>
    /// Gains stop at the maximum reputation; losses need ReputationLossAllowed and stop at the
    /// minimum. A zero change is not a gain.
    /// </summary>
    public static bool CanGainReputation(long currentReputation, long amount)
    {
        if (amount > 0)
        {
            return currentReputation < GalvoviaSettings.MaxReputation;
        }
        if (amount < 0)
        {
            return GalvoviaSettings.ReputationLossAllowed && currentReputation > GalvoviaSettings.MinReputation;
        }
        return false;
    }

    /// <summary>
    /// Called by PlayerProfile after its reputation changed. Every rank passed pays a basic gift
    /// box; the dialog then shows the new rank with the needs patients now expect more of.
    /// </summary>
    public static void ReputationChanged(int previousReputation, int newReputation)
    {
        PlayerReputationLevel previousLevel = GetPlayerReputationLevel(previousReputation);
        PlayerReputationLevel newLevel = GetPlayerReputationLevel(newReputation);
        if (newLevel.RequiredReputation <= previousLevel.RequiredReputation)
        {
            return;
        }

        int ranksGained = reputationLevels.IndexOf(newLevel) - reputationLevels.IndexOf(previousLevel);
        for (int i = 0; i < ranksGained; i++)
        {
            GiftManager.Instance.AddGiftBox(GiftBoxType.Basic);
        }

        Dictionary<PatientNeedType, int> newExpectations = new Dictionary<PatientNeedType, int>();
        foreach (PatientNeedType needType in EnumUtil.GetValues<PatientNeedType>())
        {
            int expected = newLevel.GetExpectedNeedQuality(needType);
            if (expected > previousLevel.GetExpectedNeedQuality(needType))
            {
                newExpectations[needType] = expected;
            }
        }

        if (ShouldShowRankUpDialog())
        {
            UIController.Instance.ReputationLevelUpUIController.Refresh(newLevel, newExpectations);
        }
    }

    private static bool ShouldShowRankUpDialog()
    {
        if (GalvoviaSettings.IsTesting || GameStateManager.IsVisitingHospital || GameStateManager.IsLoadingHospital || GameStateManager.IsSimulatingTime)
        {
            return false;
        }
        return UIController.Instance != null && UIController.Instance.ReputationLevelUpUIController != null;
    }
}
