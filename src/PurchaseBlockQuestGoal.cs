/*
 * Counts the open grid blocks. Init stores the current count as Start, so only blocks opened after
 * Init count toward the goal.
 */
using UnityEngine;

public class PurchaseBlockQuestGoal : QuestGoal
{
	public PurchaseBlockQuestGoal() : base()
	{
	}

	public PurchaseBlockQuestGoal(QuestDefinitions.PurchaseBlockQuestDefinition questDefinition) : base(questDefinition)
	{
		if (questDefinition == null)
			return;
	}

	public override QuestGoalType GoalType
	{
		get { return QuestGoalType.PurchaseBlock; }
	}

	public override void Init()
	{
		base.Init();
		Start = GetWatchedValue();
	}

	public override int GetWatchedValue()
	{
		// Null entries are skipped. FindAll builds a new list on every call just to count it.
		return BlockManager.Instance.GridBlocks.FindAll(block => block != null && block.IsOpen).Count;
	}

	public override string GetGoalProgressDesc()
	{
		string goal = LocalizationManager.GetText("QUEST_GOAL_BLOCKSPURCHASED_TEXT");

		return goal;
	}

	public override Sprite GetGoalSprite()
	{
		return null;
	}
}
