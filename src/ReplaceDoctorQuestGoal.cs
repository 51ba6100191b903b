/*
 * Completes once the doctor in a room of the target type is different from the doctor who was
 * there at Init. Init takes the first placed room of that type and stores its doctor's PersonId,
 * or -1 if the room has no doctor. Progress is all or nothing, either 0 or 1, and both the
 * progress value and the text come from CanComplete.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReplaceDoctorQuestGoal : QuestGoal
{
	public Room Room;
	public long StartDoctorId;
	private RoomType roomType;

	public ReplaceDoctorQuestGoal() : base()
	{
	}

	public ReplaceDoctorQuestGoal(QuestDefinitions.ReplaceDoctorGoalDefinition goalDefinition)
		: base(goalDefinition)
	{
		if (goalDefinition == null)
			return;

		roomType = goalDefinition.targetRoomType;
    // TargetGoal is fixed at 1 to match the "0 / 1" and "1 / 1" progress text.
    TargetGoal = 1;
	}

	public override QuestGoalType GoalType
	{
		get { return QuestGoalType.ReplaceDoctor; }
	}

	public override void Init()
	{
		base.Init();

    List<Room> rooms = RoomManager.GetPlacedRoomsOfType(roomType);
    // If no room of that type exists, Room stays null and CanComplete returns false. The error is
    // not logged during testing.
    if (rooms == null || rooms.IsEmpty())
    {
      if(!GalvoviaSettings.IsTesting)
		    Debug.LogError("Cannot init replace room doctor quest: couldn't find room of type " + roomType);
		  return;
    }
		Room = rooms[0];

		if (Room != null && Room.CurrentDoctor != null)
		{
			StartDoctorId = Room.CurrentDoctor.PersonId;
		}
		else
		{
			// -1 stands for no doctor, so a doctor assigned later to an empty room meets the goal.
			StartDoctorId = -1;
		}
	}

	public override bool CanComplete()
	{
		if (Room != null)
			return (Room.CurrentDoctor != null && Room.CurrentDoctor.PersonId != StartDoctorId);

		return false;
	}

	public override float GetGoalProgress()
	{
		if (CanComplete())
		{
			return 1f;
		}

		return 0f;
	}

	public override string GetGoalProgressString()
	{
		string res = "0 / 1";
		if (CanComplete())
		{
			res = "1 / 1";
		}

		return res;
	}

	public override string GetGoalProgressDesc()
	{
		string goal = LocalizationManager.GetText("QUEST_GOAL_REPLACEDOCTOR_TEXT");
		return goal;
	}

	public override int GetWatchedValue()
	{
		// This goal's progress does not use the watched value.
		return 0;
	}

	public override IInfoObject GetGoalTarget()
	{
		return Room;
	}

	public override Sprite GetGoalSprite()
	{
		return null;
	}
}
