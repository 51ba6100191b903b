/*
 * Tracks upgrading one room chosen at random from the placed rooms that are not at maximum level.
 * Init picks that room and stores its current level as Start. The watched value is the room's
 * Level, or 0 if no room was picked. GetGoalTarget returns the chosen room.
 */
using System;
using UnityEngine;

public class UpgradeRoomQuestGoal : QuestGoal
{
	public Room Room;
	public int StartLevel;

	public UpgradeRoomQuestGoal() : base()
	{
	}

	public UpgradeRoomQuestGoal(QuestDefinitions.UpgradeRoomGoalDefinition questDefinition) : base(questDefinition)
	{
		if (questDefinition == null)
			return;
	}

	public override QuestGoalType GoalType
	{
		get { return QuestGoalType.UpgradeRoom; }
	}

	public override void Init()
	{
		base.Init();

		// Get all upgradable rooms
		var upgradableRooms = RoomManager.PlacedRooms.FindAll(room => !room.IsMaxLevel());

		// With no candidate rooms, Room stays null, Start is left as it is, and an error is
		// logged.
		if (upgradableRooms.Count == 0)
		{
			Debug.LogError("Cannot initialize upgrade room quest: there are no upgradeable rooms in the hospital!");
			return;
		}

		// Randomize it a bit
		int randomIndex = UnityEngine.Random.Range(0, upgradableRooms.Count);
		Room = upgradableRooms[randomIndex];

		// Start is read after Room is set, so it holds the level of the chosen room.
		Start = GetWatchedValue();
	}

	public override int GetWatchedValue()
	{
		if (Room != null)
			return Room.Level;

		return 0;
	}

	public override IInfoObject GetGoalTarget()
	{
		return Room;
	}

	public override string GetGoalProgressDesc()
	{
		return LocalizationManager.GetText("QUEST_GOAL_UPGRADESCOMPLETED_TEXT");
	}

	public override Sprite GetGoalSprite()
	{
		return null;
	}
}
