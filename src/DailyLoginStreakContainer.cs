/*
 * Copies the streak length, the last streak day of the year and the used jokers between the daily
 * login manager and this JSON container. The joker list is duplicated in each direction so the two
 * sides do not share one list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class DailyLoginStreakContainer
{
    /// <summary>
    /// The JSON key is spelled as it is, and saved data must keep using that spelling.
    /// </summary>
    [JsonProperty("daily_streak_lenght")]
    public int DailyStreakLength;
    [JsonProperty("last_streak_day_of_year")]
    public int LastStreakDayOfYear;
    [JsonProperty("streak_jokers_used")]
    public List<int> JokersUsed;

    public DailyLoginStreakContainer()
    {

    }

    public DailyLoginStreakContainer(DailyLoginManager dailyManager)
    {
        if (dailyManager == null)
        {
            return;
        }

        DailyStreakLength = dailyManager.DailyStreakLength;
        LastStreakDayOfYear = dailyManager.LastStreakDayOfYear;
        JokersUsed = dailyManager.JokersUsed;
        // A new list is filled from the manager's entries, so later changes on either side don't
        // reach the other.
        JokersUsed = new List<int>();
        if (dailyManager.JokersUsed != null)
        {
            for (int i = 0; i < dailyManager.JokersUsed.Count; i++)
            {
                JokersUsed.Add(dailyManager.JokersUsed[i]);
            }
        }
    }

    public void InitDailyLoginStreakData(DailyLoginManager dailyManager)
    {
        if (dailyManager == null)
        {
            return;
        }
        dailyManager.DailyStreakLength = DailyStreakLength;
        dailyManager.LastStreakDayOfYear = LastStreakDayOfYear;
     
        // The manager's list is replaced only when both lists exist. If either one is null, the
        // manager's jokers are left untouched.
        if (JokersUsed != null && dailyManager.JokersUsed != null)
        {
            dailyManager.JokersUsed = new List<int>();
            for (int i = 0; i < JokersUsed.Count; i++)
            {
                dailyManager.JokersUsed.Add(JokersUsed[i]);
            }
        }
    }
}
