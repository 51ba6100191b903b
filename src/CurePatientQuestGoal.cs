/*
 * Measures progress toward curing patients by reading cure counts from player statistics: special
 * patients, all patients, or the patients of one illness. OnCreate stores the current count as
 * Start, and the progress string shows the count minus Start against TargetGoal, so only cures
 * made after the goal was created are counted. Goals for special patients give a much higher gift
 * box chance.
 */
using UnityEngine;

public class CurePatientQuestGoal : QuestGoal
{
	public IllnessType TargetIllness;
	public bool SpecialPatients;

	public CurePatientQuestGoal() : base()
	{
	}

	public CurePatientQuestGoal(QuestDefinitions.CurePatientGoalDefinition goalDefinition) : base(goalDefinition)
	{
		// With a null definition, TargetIllness and SpecialPatients keep their default values.
		if (goalDefinition == null)
			return;

		TargetIllness = goalDefinition.TargetIllness;
		SpecialPatients = goalDefinition.SpecialPatients;
	}

	public override QuestGoalType GoalType
	{
		get { return QuestGoalType.CurePatient; }
	}

	public override void OnCreate()
	{
		base.OnCreate();
		Start = GetWatchedValue();
	}

	public override int GetWatchedValue()
	{
		// SpecialPatients is checked before TargetIllness, and IllnessType.Unknown means any
		// illness. An illness that has no stats returns 0.
		if (SpecialPatients)
		{
			PlayerStats stats = PlayerStatsManager.GetCurrentPlayerStats();
			return stats.SpecialPatientsCured;
		}
		else if (TargetIllness == IllnessType.Unknown)
		{
			PlayerStats stats = PlayerStatsManager.GetCurrentPlayerStats();
			return stats.TotalPatientsCured;
		}
		else
		{
			IllnessStats stats = PlayerStatsManager.GetIllnessStats(TargetIllness);
			if (stats != null)
			{
				return stats.PatientsCured;
			}
		}

		return 0;
	}

	public override string GetGoalProgressDesc()
	{
		string goal = string.Empty;

		if (TargetIllness == IllnessType.Unknown)
		{
			goal = LocalizationManager.GetText("QUEST_GOAL_PATIENTSCURED_TEXT");
		}
		else
		{
			Illness illness = IllnessManager.GetIllnessByType(TargetIllness);
			if (illness != null)
			{
				goal = string.Format(LocalizationManager.GetText("QUEST_GOAL_DISEASEPATIENTSCURED_TEXT"), illness.Name);
			}
		}

		return goal;
	}

	public override string GetGoalProgressString()
	{
		// Example: with Start 12, 15 cures so far and TargetGoal 5, the string is "3 / 5".
		int current = GetWatchedValue() - Start;
		int goal = TargetGoal;

		return string.Format("{0} / {1}", current, goal);
	}

	public override string GetGoalStringPiece(int index)
	{
		if (index == 0)
		{
			string res = TargetGoal.ToString();

			// For special-patient goals, the count is placed inside the localized special-patients
			// text.
			if(SpecialPatients)
				res = string.Format(LocalizationManager.GetText("QUEST_GOAL_SPECIALPATIENTSCURED_TEXT"), res);

			return res;
		}

		return base.GetGoalStringPiece(index);
	}

	public override Sprite GetGoalSprite()
	{
		return null;
	}

	public override float GetGiftBoxChance()
	{
		// Quest.CheckRandomGiftBoxReward adds these chances up over all of a quest's goals.
		if(SpecialPatients)
			return 0.65f;
		else
			return 0.1f;
	}
}
