/*
 * Saves a replace-doctor quest goal as its room's ItemId plus the starting doctor id, on top of
 * the base goal fields. CreateGoal makes a blank goal, and InitGoal fills the base fields first.
 * It then reconnects the room by id among the placed rooms.
 */
using Newtonsoft.Json;

public class ReplaceDoctorGoalContainer : QuestGoalContainer
{
    [JsonProperty("room_id")]
    public long RoomId;

    [JsonProperty("doctor_id")]
    public long DoctorId;

    [JsonConstructor]
    public ReplaceDoctorGoalContainer() {}

    public ReplaceDoctorGoalContainer(ReplaceDoctorQuestGoal goal) : base(goal)
    {
        if (goal == null)
        {
            return;
        }

        if (goal.Room != null)
        {
            RoomId = goal.Room.ItemId;
        }

        DoctorId = goal.StartDoctorId;
    }

    public override QuestGoal CreateGoal()
    {
        ReplaceDoctorQuestGoal goal = new ReplaceDoctorQuestGoal();
        InitGoal(goal);
        return goal;
    }

    protected override void InitGoal(QuestGoal goal)
    {
        base.InitGoal(goal);
        ReplaceDoctorQuestGoal specificGoal = goal as ReplaceDoctorQuestGoal;
        if (specificGoal == null)
        {
            return;
        }

        // Rooms are matched by ItemId. When none matches, Find yields null and the goal gets no
        // room; a RoomId left at 0 because the goal had no room is looked up like any other id.
        Room room = RoomManager.PlacedRooms.Find(rroom => rroom != null && rroom.ItemId == RoomId);
        specificGoal.Room = room;
        specificGoal.StartDoctorId = DoctorId;
    }
}
