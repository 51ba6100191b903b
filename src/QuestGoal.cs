using UnityEngine;

/// <summary>
/// One goal of a quest. Most goals watch a counter of the game (GetWatchedValue) and are done when
/// it has grown by TargetGoal since Start, the value it had when the goal began; subclasses change
/// that where their goal works differently. The reward getters give a daily quest's share for this
/// goal at the player's level.
/// </summary>
public abstract class QuestGoal
{
    public int Start;
    public int TargetGoal;

    public QuestGoal()
    {
    }

    public QuestGoal(QuestDefinitions.QuestGoalDefinition goalDefinition)
    {
        if (goalDefinition == null)
        {
            return;
        }
        TargetGoal = goalDefinition.TargetGoal;
    }

    /// <summary>
    /// The goal class for the definition's goal type, or null for a type without one.
    /// </summary>
    public static QuestGoal CreateNewGoal(QuestDefinitions.QuestGoalDefinition goalDefinition)
    {
        if (goalDefinition == null)
        {
            return null;
        }

        switch (goalDefinition.GoalType)
        {
            case QuestGoalType.PlaceRoom:
                return new PlaceRoomQuestGoal(goalDefinition as QuestDefinitions.PlaceRoomGoalDefinition);
            case QuestGoalType.PlaceProp:
                return new PlacePropQuestGoal(goalDefinition as QuestDefinitions.PlacePropGoalDefinition);
            case QuestGoalType.CurePatient:
                return new CurePatientQuestGoal(goalDefinition as QuestDefinitions.CurePatientGoalDefinition);
            case QuestGoalType.Reputation:
                return new ReputationQuestGoal(goalDefinition as QuestDefinitions.ReputationGoalDefinition);
            case QuestGoalType.ReplaceDoctor:
                return new ReplaceDoctorQuestGoal(goalDefinition as QuestDefinitions.ReplaceDoctorGoalDefinition);
            case QuestGoalType.UpgradeRoom:
                return new UpgradeRoomQuestGoal(goalDefinition as QuestDefinitions.UpgradeRoomGoalDefinition);
            case QuestGoalType.PurchaseBlock:
                return new PurchaseBlockQuestGoal(goalDefinition as QuestDefinitions.PurchaseBlockQuestDefinition);
            case QuestGoalType.EquipItem:
                return new EquipItemQuestGoal(goalDefinition as QuestDefinitions.EquipItemQuestGoalDefinition);
            case QuestGoalType.IncreaseCureRate:
                return new IncreaseCureRateQuestGoal(goalDefinition as QuestDefinitions.IncreaseCureRateQuestDefinition);
            case QuestGoalType.SendItemPackage:
                return new SendItemPackageQuestGoal(goalDefinition as QuestDefinitions.SendItemPackageGoalDefinition);
        }

        Debug.LogError("No quest goal defined for goal type " + goalDefinition.GoalType);
        return null;
    }

    public abstract QuestGoalType GoalType { get; }

    /// <summary>
    /// The game value this goal follows.
    /// </summary>
    public abstract int GetWatchedValue();

    public abstract string GetGoalProgressDesc();

    public abstract Sprite GetGoalSprite();

    #region Lifecycle

    /// <summary>
    /// Runs once when the quest is made. Goals that count from that moment take their Start here.
    /// </summary>
    public virtual void OnCreate()
    {
    }

    /// <summary>
    /// Runs when the quest becomes the current one.
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// Runs after Init when the quest is a daily quest.
    /// </summary>
    public virtual void InitForDaily()
    {
    }

    /// <summary>
    /// Runs after the quest's rewards were granted.
    /// </summary>
    public virtual void QuestCompleted()
    {
    }

    #endregion

    #region Progress

    public virtual bool CanComplete()
    {
        return GetWatchedValue() - Start >= TargetGoal;
    }

    /// <summary>
    /// Share of the goal done, from 0 to 1.
    /// </summary>
    public virtual float GetGoalProgress()
    {
        if (TargetGoal <= 0)
        {
            return 1f;
        }
        return Mathf.Clamp01((float)(GetWatchedValue() - Start) / TargetGoal);
    }

    /// <summary>
    /// "done / goal", e.g. "3 / 5".
    /// </summary>
    public virtual string GetGoalProgressString()
    {
        int current = Mathf.Clamp(GetWatchedValue() - Start, 0, Mathf.Max(TargetGoal, 0));
        return string.Format("{0} / {1}", current, TargetGoal);
    }

    /// <summary>
    /// The pieces a quest's name and description are formatted with: piece 0 is the target.
    /// </summary>
    public virtual string GetGoalStringPiece(int index)
    {
        if (index == 0)
        {
            return TargetGoal.ToString();
        }
        return string.Empty;
    }

    /// <summary>
    /// The room or person the goal points at, if any.
    /// </summary>
    public virtual IInfoObject GetGoalTarget()
    {
        return null;
    }

    #endregion

    #region Rewards

    /// <summary>
    /// A tenth of the experience between the player's level and the next.
    /// </summary>
    public virtual int GetExpReward(int playerLevel)
    {
        long[] levels = GalvoviaSettings.PlayerLevels;
        int index = Mathf.Clamp(playerLevel, 0, levels.Length - 1);
        long levelStart = index > 0 ? levels[index - 1] : 0;
        return (int)((levels[index] - levelStart) / 10);
    }

    public virtual int GetMoneyReward(int playerLevel)
    {
        return 100 + 50 * playerLevel;
    }

    public virtual int GetRepReward(int playerLevel)
    {
        return 5 + playerLevel;
    }

    public virtual int GetPremiumMoneyReward(int playerLevel)
    {
        return 1;
    }

    /// <summary>
    /// This goal's share of the chance that the quest also gives a gift box.
    /// </summary>
    public virtual float GetGiftBoxChance()
    {
        return 0.1f;
    }

    #endregion
}
