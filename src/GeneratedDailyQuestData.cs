/// <summary>
/// One card of the daily quest deck: which daily quest definition it draws and whether that quest
/// pays a crafted item on top of its rewards.
/// </summary>
public class GeneratedDailyQuestData
{
    public int DailyQuestTypeIndex;
    public bool HasCraftedReward;

    public GeneratedDailyQuestData(int dailyQuestTypeIndex, bool hasCraftedReward = false)
    {
        DailyQuestTypeIndex = dailyQuestTypeIndex;
        HasCraftedReward = hasCraftedReward;
    }
}
