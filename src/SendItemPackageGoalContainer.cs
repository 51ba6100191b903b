/*
 * Saves the target item of a send-item-package quest goal along with the base goal fields.
 * CreateGoal builds a new goal, and InitGoal applies the base fields and then the target item.
 */
using Newtonsoft.Json;

public class SendItemPackageGoalContainer : QuestGoalContainer
{
    [JsonProperty("target_item")]
    public WarehouseItemType TargetItem;

    [JsonConstructor]
    public SendItemPackageGoalContainer() {}

    public SendItemPackageGoalContainer(SendItemPackageQuestGoal goal) : base(goal)
    {
        if (goal == null)
        {
            return;
        }

        TargetItem = goal.TargetItem;
    }

    public override QuestGoal CreateGoal()
    {
        SendItemPackageQuestGoal goal = new SendItemPackageQuestGoal();
        InitGoal(goal);
        return goal;
    }

    protected override void InitGoal(QuestGoal goal)
    {
        base.InitGoal(goal);
        // If handed some other goal type, the cast yields null and only the base fields are set.
        SendItemPackageQuestGoal specificGoal = goal as SendItemPackageQuestGoal;
        if (specificGoal == null)
        {
            return;
        }

        specificGoal.TargetItem = TargetItem;
    }
}
