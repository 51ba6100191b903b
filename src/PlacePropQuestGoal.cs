/*
 * Tracks placing props of one PropType and variation, using counts from PropManager. OnCreate
 * stores the number already placed as Start, so that number is the baseline. The pieces of the
 * goal text come from PropDefinition, and the name is singular or plural depending on TargetGoal.
 */
using UnityEngine;

public class PlacePropQuestGoal : QuestGoal
{
	public PropType PropType;
	public int TargetVariation;

	public PlacePropQuestGoal() : base()
	{
	}

	public PlacePropQuestGoal(QuestDefinitions.PlacePropGoalDefinition goalDefinition) : base(goalDefinition)
	{
		if (goalDefinition == null)
			return;

		PropType = goalDefinition.PropType;
		TargetVariation = goalDefinition.TargetVariation;
	}

	public override QuestGoalType GoalType
	{
		get { return QuestGoalType.PlaceProp; }
	}

	public override void Init()
	{
		base.Init();
	}

	public override void OnCreate()
	{
		base.OnCreate();
		Start = GetWatchedValue();
	}

	public override int GetWatchedValue()
	{
		return PropManager.GetPlacedPropsCount(PropType, TargetVariation);
	}

	public override string GetGoalProgressDesc()
	{
		// Get the item string
		string item = PropDefinition.GetPropPluralName(PropType, TargetVariation);
		// The plural prop name fills the first placeholder of the localized placed text.
		string goal = string.Format(LocalizationManager.GetText("QUEST_GOAL_PLACED_TEXT"), item);

		return goal;
	}

	public override string GetGoalStringPiece(int index)
	{
		// Index 0 is the target count and index 1 is the prop name. For example, TargetGoal 3
		// gives the plural name and TargetGoal 1 gives the singular. Any other index goes to the
		// base class.
		if (index == 0)
			return TargetGoal.ToString();
		else if (index == 1)
		{
			if(TargetGoal > 1)
				return PropDefinition.GetPropPluralName(PropType, TargetVariation);
			else
				return PropDefinition.GetPropName(PropType, TargetVariation);
		}

		return base.GetGoalStringPiece(index);
	}

	public override Sprite GetGoalSprite()
	{
		// The icon comes from the same PropType and variation pair that is counted.
		return PropDefinition.GetPropIcon(PropType, TargetVariation);
	}

	private string FormatGoalString(string goalString)
	{
	    if (goalString == null)
	        return string.Empty;

	    string item = string.Empty;
	    return string.Format(goalString, TargetGoal, item);
	}
}
