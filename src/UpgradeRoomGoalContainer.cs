/*
 * Saves an upgrade-room quest goal as its room's ItemId alongside the base goal fields. CreateGoal
 * builds a goal, and InitGoal applies the base fields and then finds the placed room with that id.
 */
using Newtonsoft.Json;

public class UpgradeRoomGoalContainer : QuestGoalContainer
{
    [JsonProperty("room_id")]
    public long RoomId;

    [JsonConstructor]
    public UpgradeRoomGoalContainer() {}

    public UpgradeRoomGoalContainer(UpgradeRoomQuestGoal goal) : base(goal)
    {
        if (goal == null)
        {
            return;
        }

        if (goal.Room != null)
        {
            RoomId = goal.Room.ItemId;
        }
    }

    public override QuestGoal CreateGoal()
    {
        UpgradeRoomQuestGoal goal = new UpgradeRoomQuestGoal();
        InitGoal(goal);
        return goal;
    }

    protected override void InitGoal(QuestGoal goal)
    {
        base.InitGoal(goal);
        UpgradeRoomQuestGoal specificGoal = goal as UpgradeRoomQuestGoal;
        if (specificGoal == null)
        {
            return;
        }

        // When no placed room has the saved id, Find yields null and the goal's Room becomes null.
        Room room = RoomManager.PlacedRooms.Find(rroom => rroom != null && rroom.ItemId == RoomId);
        specificGoal.Room = room;
    }
}
