/*
 * Counts analytics events for one hospital: resets, completed quests by id, daily login streaks by
 * length, and purchase validation outcomes. Each Increment method adds one to its key's count,
 * creating the key at 1 on first use. LoadStatsFromString turns a JSON string into an instance, or
 * returns null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class HospitalAnalyticsContainer : DataContainer
{
    [JsonProperty("hospital_reset_count")]
    public int HospitalResetCount;
    [JsonProperty("quest_stats")]
    public Dictionary<QuestStrings.QuestStringId, int> QuestsCompleted;
    [JsonProperty("daily_rewards")]
    public Dictionary<int, int> DailyLoginStreaks;
    [JsonProperty("validation_results")]
    public Dictionary<IAPValidationResult, int> IAPValidationResults;

    /// <summary>
    /// A newly created instance starts with empty quest and streak dictionaries and three
    /// validation results at zero.
    /// </summary>
    [JsonConstructor]
    public HospitalAnalyticsContainer()
    {
        QuestsCompleted = new Dictionary<QuestStrings.QuestStringId, int>();
        DailyLoginStreaks = new Dictionary<int, int>();
        InitIapResultsDict();
        HospitalResetCount = 0;
    }

    public static HospitalAnalyticsContainer LoadStatsFromString(string jsonString)
    {
        // Null or empty input and any deserialization exception both give null, so callers must
        // handle a missing result.
        if (jsonString == null || jsonString.Length == 0)
        {
            return null;
        }
        HospitalAnalyticsContainer serverData = null;
        try
        {
            serverData = JsonConvert.DeserializeObject<HospitalAnalyticsContainer>(jsonString);
        }
        catch (Exception)
        {
            return null;
        }

        return serverData;
    }

    private void InitIapResultsDict()
    {
        IAPValidationResults = new Dictionary<IAPValidationResult, int>
        {
            {IAPValidationResult.Validated,0 },
            {IAPValidationResult.NotValidated, 0},
            {IAPValidationResult.ServerError, 0 },
        };
    }

    public void IncrementQuestCompleted(QuestStrings.QuestStringId goalType)
    {
        if (QuestsCompleted.ContainsKey(goalType))
        {
            QuestsCompleted[goalType]++;
        }
        else
        {
            QuestsCompleted[goalType] = 1;
        }
    }

    public void IncrementDailyLoginStreak(int streakLength)
    {
        // Example: two logins that reach a streak length of 5 leave DailyLoginStreaks[5] at 2.
        if (DailyLoginStreaks.ContainsKey(streakLength))
        {
            DailyLoginStreaks[streakLength]++;
        }
        else
        {
            DailyLoginStreaks[streakLength] = 1;
        }
    }

    public void IncrementPurchaseCount(IAPValidationResult validationResult)
    {
        if (IAPValidationResults.ContainsKey(validationResult))
        {
            IAPValidationResults[validationResult]++;
        }
        else
        {
            IAPValidationResults[validationResult] = 1;
        }
    }

    public int[] GetPurchaseValidationCounts()
    {
        // A null dictionary, or one with fewer than three keys, is replaced by three zeros, which
        // discards any counts it held.
        if (IAPValidationResults == null || IAPValidationResults.Keys.Count < 3)
        {
            InitIapResultsDict();
        }
        // The result order is validated, not validated, server error.
        int[] counts = new int[]
         {
            IAPValidationResults[IAPValidationResult.Validated],
            IAPValidationResults[IAPValidationResult.NotValidated],
            IAPValidationResults[IAPValidationResult.ServerError]

        };
        return counts;
    }
}
