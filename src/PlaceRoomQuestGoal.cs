/*
 * Tracks placing rooms of one RoomType. Start counts placed rooms plus construction sites of that
 * type, while GetWatchedValue counts only placed rooms. A room still under construction when the
 * goal is created is therefore already part of the baseline.
 */
using UnityEngine;

public class PlaceRoomQuestGoal : QuestGoal
{
  public RoomType RoomType;

  public PlaceRoomQuestGoal() : base()
  {
  }

  public PlaceRoomQuestGoal(QuestDefinitions.PlaceRoomGoalDefinition goalDefinition) : base(goalDefinition)
  {
    if (goalDefinition == null)
      return;

    RoomType = goalDefinition.RoomType;
  }

  public override QuestGoalType GoalType
  {
    get { return QuestGoalType.PlaceRoom; }
  }

  public override void OnCreate()
  {
    // Count the currently placed rooms, and the ones under construction in progress
    base.OnCreate();
    // Construction sites are included here but not in GetWatchedValue.
    Start = RoomManager.GetPlacedRoomsCount(RoomType, false) + RoomManager.GetConstructionSitesCount(RoomType);
  }

  public override int GetWatchedValue()
  {
    return RoomManager.GetPlacedRoomsCount(RoomType, false);
  }

  public override string GetGoalProgressDesc()
  {
    // The room name fills the placeholder of the placed text.
    string goal = string.Format(LocalizationManager.GetText("QUEST_GOAL_PLACED_TEXT"), RoomDefinition.GetRoomName(RoomType));

    return goal;
  }

  public override Sprite GetGoalSprite()
  {
    return RoomDefinition.GetRoomIcon(RoomType);
  }
}
