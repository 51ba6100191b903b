using UnityEngine;

public class IncreaseCureRateQuestGoal : QuestGoal
{
	public IllnessType TargetIllness;
	public float TargetGain; // The amount (between 0 (0%) and 1 (100%)) that the cure rate must increase for this quest to complete

	public IncreaseCureRateQuestGoal() : base()
	{
	}

	public IncreaseCureRateQuestGoal(QuestDefinitions.IncreaseCureRateQuestDefinition goalDefinition) : base(goalDefinition)
	{
		if (goalDefinition == null)
			return;

		Start = 0;
		TargetGoal = goalDefinition.TargetGoal;
		TargetIllness = goalDefinition.TargetIllness;
		TargetGain = goalDefinition.TargetGain;
	}

	public override QuestGoalType GoalType
	{
		get { return QuestGoalType.IncreaseCureRate; }
	}

	public override void Init()
	{
		// Only overall-rate goals take their start and target from the live rate. Per-illness
		// goals keep the defined TargetGoal.
		if (TargetIllness == IllnessType.Unknown)
		{
			Start = Mathf.RoundToInt(PlayerStatsManager.GetOverallCureRate() * 100);

			// The target is the current percent plus TargetGain, capped at 67. For example, a
			// start of 40 with a gain of 10 gives 50, and a start of 60 with a gain of 10 gives
			// 67.
			int maxTarget = 67; // The max amount this can be set to (e.g.: if your start was 40, target should never be higher than 67)
      TargetGoal = Mathf.RoundToInt(Mathf.Min(Mathf.RoundToInt(PlayerStatsManager.GetOverallCureRate() * 100) + TargetGain, maxTarget));
		}
	}

	public override bool CanComplete()
	{
		// This checks the overall rate, or the target illness's rate for a per-illness goal.
		return GetWatchedValue() >= TargetGoal;
	}

	public override string GetGoalProgressDesc()
	{
		if (TargetIllness == IllnessType.Unknown)
		{
			return LocalizationManager.GetText("QUEST_GOAL_OVERALLCURERATE_TEXT");
		}
		else
		{
			Illness illness = IllnessManager.GetIllnessByType(TargetIllness);
			if(illness == null)
				return string.Empty;
			
			return string.Format(LocalizationManager.GetText("QUEST_GOAL_CURERATE_TEXT"), illness.Name);
		}
	}

	public override string GetGoalProgressString()
	{
		int current = GetWatchedValue();
		int goal = TargetGoal;

		return string.Format("{0} / {1}", current, goal);
	}

	public override int GetWatchedValue()
	{
		if (TargetIllness == IllnessType.Unknown)
		{
			return Mathf.RoundToInt(PlayerStatsManager.GetOverallCureRate() * 100);
		}
		else
		{
			IllnessStats stats = PlayerStatsManager.GetIllnessStats(TargetIllness);
			if(stats == null)
				return 0;

			// The per-illness rate is truncated while the overall rate is rounded, so 0.456 shows
			// as 45 here but 46 overall.
			return (int)(stats.GetSuccessRate() * 100);
		}
	}

	public override float GetGoalProgress()
	{
		if(TargetGoal == 0)
			return 1;

    // Progress is how far the value is past TargetGoal minus TargetGain. With a target of 50 and a
    // gain of 10, a value of 45 gives 0.5. Negative results clamp to 0, and a capped target can
    // push the value above 1.
    float progress = (float)(GetWatchedValue() - TargetGoal + TargetGain) / TargetGain;
		if(progress < 0)
			progress = 0;

		return progress;
	}

	public override Sprite GetGoalSprite()
	{
		return ResourcesManager.Instance.RedCrossSprite;
	}
}
