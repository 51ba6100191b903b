/*
 * Holds a RewardItem's amounts and its optional gift-box and item types for JSON, and rebuilds a
 * RewardItem from them. The nullable types are left out of the JSON when null.
 */
using Newtonsoft.Json;

public class RewardItemContainer
{
    [JsonProperty("exp")]
    public int ExpReward;
    [JsonProperty("money")]
    public int MoneyReward;
    [JsonProperty("premium_money")]
    public int PremiumMoneyReward;
    [JsonProperty("reputation")]
    public int ReputationReward;
    [JsonProperty("box_type", NullValueHandling = NullValueHandling.Ignore)]
    public GiftBoxType? GiftBoxRewardType;
    [JsonProperty("box_count")]
    public int GiftBoxRewardCount;
    [JsonProperty("ware_item", NullValueHandling = NullValueHandling.Ignore)]
    public WarehouseItemType? ItemRewardType;
    [JsonProperty("ware_count")]
    public int ItemCount;

    /// <summary>
    /// Newtonsoft uses this constructor; the other one leaves every field at its default when given
    /// null.
    /// </summary>
    [JsonConstructor]
    public RewardItemContainer() {}

    public RewardItemContainer(RewardItem reward)
    {
        if (reward == null)
        {
            return;
        }

        ExpReward = reward.ExpReward;
        MoneyReward = reward.MoneyReward;
        PremiumMoneyReward = reward.PremiumMoneyReward;
        ReputationReward = reward.ReputationReward;
        GiftBoxRewardType = reward.GiftBoxRewardType;
        GiftBoxRewardCount = reward.GiftBoxRewardCount;
        ItemRewardType = reward.ItemRewardType;
        ItemCount = reward.ItemCount;
    }

    public RewardItem GetRewardItem()
    {
        // Both types start as NONE and are overwritten only when the nullable field has a value.
        // JSON lacking box_type or ware_item therefore yields NONE, while the counts still carry
        // over.
        RewardItem reward = new RewardItem(ExpReward, MoneyReward, PremiumMoneyReward, ReputationReward, GiftBoxType.NONE, GiftBoxRewardCount, WarehouseItemType.NONE, ItemCount);
        if (GiftBoxRewardType != null)
        {
            reward.GiftBoxRewardType = GiftBoxRewardType.Value;
        }

        if (ItemRewardType != null)
        {
            reward.ItemRewardType = ItemRewardType.Value;
        }

        return reward;
    }
}
