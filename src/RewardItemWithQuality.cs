/// <summary>
/// One card of an opened gift box: its rewards and whether the card shows as regular or rare.
/// </summary>
public class RewardItemWithQuality
{
    public RewardItem Rewards;
    public RewardItemQuality Quality;

    public RewardItemWithQuality(RewardItem rewards, RewardItemQuality quality = RewardItemQuality.Regular)
    {
        Rewards = rewards;
        Quality = quality;
    }

    /// <summary>
    /// Empties the card so a new roll can fill it.
    /// </summary>
    public void ClearRewards()
    {
        if (Rewards == null)
        {
            Rewards = new RewardItem(0, 0, 0, 0, GiftBoxType.NONE, 0, WarehouseItemType.NONE, 0);
        }
        Rewards.ExpReward = 0;
        Rewards.MoneyReward = 0;
        Rewards.PremiumMoneyReward = 0;
        Rewards.ReputationReward = 0;
        Rewards.GiftBoxRewardType = GiftBoxType.NONE;
        Rewards.GiftBoxRewardCount = 0;
        Rewards.ItemRewardType = WarehouseItemType.NONE;
        Rewards.ItemCount = 0;
        Quality = RewardItemQuality.Regular;
    }

    /// <summary>
    /// Grants the card's rewards and shows them arriving on the HUD.
    /// </summary>
    public void OpenPackage()
    {
        if (Rewards != null)
        {
            Rewards.GrantRewards();
            Rewards.CreateRewardParticles();
        }
    }
}
