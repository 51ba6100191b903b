/*
 * Holds a timed city event's goals and turns player actions (curing an illness, giving a warehouse
 * item) into points on the shared static CityEventManager.CurrentEventScore. Each matching goal
 * gets its TimesScored raised and its GoalValue added to the score. When the count reaches a tier
 * target, a bonus of GoalValue times that tier's multiplier is added too. GoalTiers is shared by
 * every goal, so each goal climbs the same thresholds on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CityEvent
{
    public string Title;
    public string Description;
    public int Id;
    public TimeObject EventTimer;
    public CityEventArtType EventArtType;

    public List<CityEventGoal> Goals;
    public List<CityEventGoalTierContainer> GoalTiers;

    public CityEvent()
    {
        Goals = new List<CityEventGoal>();
        GoalTiers = new List<CityEventGoalTierContainer>();
    }

    public int GetGoalIndex(CityEventGoal goal)
    {
        return Goals.IndexOf(goal);
    }
    /// <summary>
    /// An event with no timer counts as inactive.
    /// </summary>
    public bool IsActive
    {
        get
        {
            return EventTimer != null && !EventTimer.HasFinished;
        }
    }

    public int[] GetGoalScores()
    {
        int[] scores = new int[Goals.Count];
        for(int i = 0; i < Goals.Count; i++)
        {
            scores[i] = Goals[i].TimesScored;
        }
        return scores;
    }

    /// <summary>
    /// Returns the value of the first goal that targets this illness, or 0 when none does;
    /// IllnessType.None never matches a goal.
    /// </summary>
    public int GetIllnessValue(IllnessType illness)
    {
        for(int i = 0; i < Goals.Count; i++)
        {
            if(Goals[i].IsIllnessTargeted(illness))
            {
                return Goals[i].GoalValue;
            }
        }
        return 0;
    }

    /// <summary>
    /// Unlike GetIllnessValue, this scores every goal that targets the illness, not only the first.
    /// </summary>
    public void PlayerCuredIllness(IllnessType illness)
    {
        for(int i = 0; i < Goals.Count; i++)
        {
            if(Goals[i].IsIllnessTargeted(illness))
            {
                IncreaseGoalScore(i);
            }
        }
    }

    public int GetItemValue(WarehouseItemType itemType)
    {
        for(int i = 0; i < Goals.Count; i++)
        {
            if(Goals[i].IsItemTargeted(itemType))
            {
                return Goals[i].GoalValue;
            }
        }
        return 0;
    }

    public void PlayerGaveItem(WarehouseItemType itemType)
    {
        for(int i = 0; i < Goals.Count; i++)
        {
            if(Goals[i].IsItemTargeted(itemType))
            {
                IncreaseGoalScore(i);
            }
        }
    }

    /// <summary>
    /// The tier is read before and after the increment. With tier targets 3 and 10, going from 2 to
    /// 3 moves the tier from 0 to 1 and pays tier 0's bonus. On the last tier the index cannot
    /// change (9 to 10 stays tier 1), so the equality test catches reaching its target instead.
    /// </summary>
    public void IncreaseGoalScore(int goalIndex)
    {
        CityEventGoal goal = Goals[goalIndex];
        int oldGoalTier = GetGoalTargetTier(goal.TimesScored);
        goal.TimesScored++;
        CityEventManager.CurrentEventScore += goal.GoalValue;
        int newGoalTier = GetGoalTargetTier(goal.TimesScored);
        if(newGoalTier != oldGoalTier || goal.TimesScored == GetGoalTierTargetScore(oldGoalTier))
        {
            ScoreGoalTier(goalIndex, oldGoalTier);
        }
    }

    /// <summary>
    /// Returns the index of the first tier whose target is still above timesScored, or the last
    /// index once every target is reached; an empty list gives -1.
    /// </summary>
    public int GetGoalTargetTier(int timesScored)
    {
        if(GoalTiers == null)
        {
            return 0;
        }
        for(int i = 0; i < GoalTiers.Count; i++)
        {
            if(GoalTiers[i].Target > timesScored)
            {
                return i;
            }
        }
        return GoalTiers.Count -1;
    }

    public int GetGoalTierTargetScore(int goalTier)
    {
        if(GoalTiers == null || goalTier < 0 || goalTier >= GoalTiers.Count)
        {
            return 0;
        }
        return GoalTiers[goalTier].Target;
    }

    public int GetGoalTierBonusPoints(int goalValue, int tier)
    {
        if(tier < 0 || tier >= GoalTiers.Count)
        {
            return 0;
        }
        int multiplier = GoalTiers[tier].ValueMultiplier;
        return goalValue * multiplier;
    }

    public void ScoreGoalTier(int goal, int tier)
    {
        if(goal < 0 || goal >= Goals.Count)
        {
            return;
        }
        int goalValue = Goals[goal].GoalValue;
        int bonus = GetGoalTierBonusPoints(goalValue, tier);
        CityEventManager.CurrentEventScore += bonus;
    }
}
