/*
 * Compares the player's total reputation with TargetGoal. OnCreate stores the current reputation
 * as Start, and for daily quests InitForDaily adds Start to TargetGoal, so a gain becomes an
 * absolute level. Progress, completion and the progress text all use the absolute reputation, and
 * the goal gives no reputation reward.
 */
using UnityEngine;

public class ReputationQuestGoal : QuestGoal
{
	public Room Room;

	public ReputationQuestGoal() : base()
	{
	}

	public ReputationQuestGoal(QuestDefinitions.ReputationGoalDefinition questDefinition) : base(questDefinition)
	{
		if (questDefinition == null)
			return;
	}

	public override QuestGoalType GoalType
	{
		get { return QuestGoalType.Reputation; }
	}

	public override void OnCreate()
	{
		base.OnCreate();
		Start = PlayerProfile.CurrentPlayer.Reputation;
	}

	// This calculation is different from normal on create (today could have rep transactions that aren't added to quest reputation)
	public override void InitForDaily()
	{
		// Example: with Start 200 and TargetGoal 50, the target becomes 250.
		TargetGoal = Start + TargetGoal; 
	}
  
	public override bool CanComplete()
	{
		return GetWatchedValue() >= TargetGoal;
	}

	public override float GetGoalProgress()
	{
		// A zero target counts as done and avoids a division by zero.
		if(TargetGoal == 0)
			return 1;

		// Example: reputation 200 against target 250 gives 0.8. The value can go above 1.
		return (float)GetWatchedValue() / TargetGoal;
	}

	public override int GetWatchedValue()
	{
		return PlayerProfile.CurrentPlayer.Reputation;
	}

	public override string GetGoalProgressDesc()
	{
		return LocalizationManager.GetText("QUEST_GOAL_REPUTATION_TEXT");
	}

	public override string GetGoalProgressString()
	{
		return string.Format("{0} / {1}", GetWatchedValue(), TargetGoal);
	}

	public override string GetGoalStringPiece(int index)
	{
		if(index == 0)
			return TargetGoal.ToString();

		return base.GetGoalStringPiece(index);
	}

	public override int GetRepReward(int playerLevel)
	{
		// This goal gives no reputation reward.
		return 0;
	}

	public override Sprite GetGoalSprite()
	{
		return null;
	}
}
