using System;
using System.Collections.Generic;

/// <summary>
/// The daily login streak. Each new day of play moves the streak one card on and makes that day's
/// reward claimable. Missed days are covered by jokers (grace days) while any are left; otherwise
/// the streak starts again at day 1, as it also does after its last card.
/// DailyStreakLength is the one-based card of the current day, 0 before the first login.
/// </summary>
public class DailyLoginManager
{
    private static DailyLoginManager instance;
    public static DailyLoginManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DailyLoginManager();
            }
            return instance;
        }
    }

    public int DailyStreakLength;
    /// <summary>
    /// Day of the year on which the streak last moved on.
    /// </summary>
    public int LastStreakDayOfYear;
    /// <summary>
    /// The cards (one-based) skipped with a joker in the current streak.
    /// </summary>
    public List<int> JokersUsed;
    public bool IsRewardAvailableForClaiming;

    public DailyLoginManager()
    {
        Clear();
    }

    public void Clear()
    {
        DailyStreakLength = 0;
        LastStreakDayOfYear = 0;
        JokersUsed = new List<int>();
        IsRewardAvailableForClaiming = false;
    }

    /// <summary>
    /// Moves the streak on when today is a later day than the last streak day. Checking again on
    /// the same day changes nothing.
    /// </summary>
    public void CheckDailyStreak()
    {
        DateTime today = TimeManager.Today;
        if (DailyStreakLength > 0 && LastStreakDayOfYear == today.DayOfYear)
        {
            return;
        }

        int daysPassed = DaysSinceLastStreakDay(today);
        int missedDays = daysPassed - 1;
        int rewardsCount = DailyLoginRewardDefinition.GetRewardsCount();

        bool continueStreak = DailyStreakLength > 0 && missedDays <= AvailableJokersCount()
            && DailyStreakLength + missedDays + 1 <= rewardsCount;
        if (continueStreak)
        {
            for (int i = 0; i < missedDays; i++)
            {
                DailyStreakLength++;
                JokersUsed.Add(DailyStreakLength);
            }
            DailyStreakLength++;
        }
        else
        {
            DailyStreakLength = 1;
            JokersUsed = new List<int>();
        }

        LastStreakDayOfYear = today.DayOfYear;
        IsRewardAvailableForClaiming = true;
    }

    private int DaysSinceLastStreakDay(DateTime today)
    {
        if (DailyStreakLength <= 0)
        {
            return 1;
        }

        int days = today.DayOfYear - LastStreakDayOfYear;
        if (days < 0)
        {
            days += DateTime.IsLeapYear(today.Year - 1) ? 366 : 365;
        }
        return days;
    }

    public void RewardIsClaimed()
    {
        IsRewardAvailableForClaiming = false;
        AnalyticsManager.DailyRewardClaimed(DailyStreakLength);
    }

    public int AvailableJokersCount()
    {
        return Math.Max(0, GalvoviaSettings.Jokers_max_available - JokersUsed.Count);
    }

    public bool IsJokerUsed(int cardIndex)
    {
        return JokersUsed.Contains(cardIndex);
    }

    /// <summary>
    /// Cards of the streak still to come after today's.
    /// </summary>
    public int RewardDaysLeft()
    {
        return Math.Max(0, DailyLoginRewardDefinition.GetRewardsCount() - DailyStreakLength);
    }
}
