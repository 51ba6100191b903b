/*
 * Carries only the base quest goal fields for a reputation goal; CreateGoal makes a new
 * ReputationQuestGoal and fills it through the inherited InitGoal.
 */
using Newtonsoft.Json;

public class ReputationGoalContainer : QuestGoalContainer
{
    [JsonConstructor]
    public ReputationGoalContainer() {}

    public ReputationGoalContainer(ReputationQuestGoal goal) : base(goal)
    {
        if (goal == null)
        {
            return;
        }
    }

    public override QuestGoal CreateGoal()
    {
        ReputationQuestGoal goal = new ReputationQuestGoal();
        InitGoal(goal);
        return goal;
    }
}
