using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bundle of rewards: experience, coins, diamonds, reputation, gift boxes and warehouse items.
/// GrantRewards puts them on the player; CreateRewardParticles only shows them arriving on the HUD.
/// </summary>
public class RewardItem
{
    public int ExpReward;
    public int MoneyReward;
    public int PremiumMoneyReward;
    public int ReputationReward;
    public GiftBoxType GiftBoxRewardType;
    public int GiftBoxRewardCount;
    public WarehouseItemType ItemRewardType;
    public int ItemCount;

    public RewardItem(int expReward, int moneyReward, int premiumMoneyReward, int reputationReward,
        GiftBoxType giftBoxRewardType, int giftBoxRewardCount, WarehouseItemType itemRewardType, int itemCount)
    {
        ExpReward = expReward;
        MoneyReward = moneyReward;
        PremiumMoneyReward = premiumMoneyReward;
        ReputationReward = reputationReward;
        GiftBoxRewardType = giftBoxRewardType;
        GiftBoxRewardCount = giftBoxRewardCount;
        ItemRewardType = itemRewardType;
        ItemCount = itemCount;
    }

    /// <summary>
    /// Items go to the warehouse even when it is full; the surplus lands in its overflow.
    /// </summary>
    public void GrantRewards()
    {
        PlayerProfile player = PlayerProfile.CurrentPlayer;
        if (MoneyReward > 0)
        {
            player.ReceiveMoney(MoneyReward);
        }
        if (PremiumMoneyReward > 0)
        {
            player.ReceivePremiumMoney(PremiumMoneyReward);
        }
        if (ExpReward > 0)
        {
            player.ReceiveExp(ExpReward);
        }
        if (ReputationReward > 0)
        {
            player.ReceiveReputation(ReputationReward);
        }

        if (GiftBoxRewardType != GiftBoxType.NONE)
        {
            for (int i = 0; i < GiftBoxRewardCount; i++)
            {
                GiftManager.Instance.AddGiftBox(GiftBoxRewardType);
            }
        }

        if (ItemRewardType != WarehouseItemType.NONE && ItemCount > 0)
        {
            Warehouse.PlayerWarehouse.AddItem(ItemRewardType, ItemCount);
        }
    }

    /// <summary>
    /// The claim particles fly from the screen centre and add their amounts to the shown HUD
    /// counters when they land. When no particles can be made the counters are updated at once.
    /// </summary>
    public void CreateRewardParticles()
    {
        if (GalvoviaSettings.IsTesting || UIController.Instance == null)
        {
            return;
        }

        VFXManager vfx = VFXManager.Instance;
        if (vfx == null || !vfx.ShouldCreateParticles())
        {
            UIController.Instance.PlayerReceivedMoney(MoneyReward);
            UIController.Instance.PlayerReceivedPremiumMoney(PremiumMoneyReward);
            UIController.Instance.PlayerReceivedExp(ExpReward);
            UIController.Instance.PlayerReceivedRep(ReputationReward);
            return;
        }

        Vector3 screenCenter = CameraManager.Instance.GetScreenCenter();
        if (MoneyReward > 0)
        {
            vfx.CreateClaimParticles(screenCenter, ClaimVFXType.Coin, MoneyReward);
        }
        if (PremiumMoneyReward > 0)
        {
            vfx.CreateClaimParticles(screenCenter, ClaimVFXType.Diamond, PremiumMoneyReward);
        }
        if (ExpReward > 0)
        {
            vfx.CreateClaimParticles(screenCenter, ClaimVFXType.Star, ExpReward);
        }
        if (ReputationReward > 0)
        {
            vfx.CreateClaimParticles(screenCenter, ClaimVFXType.Heart, ReputationReward);
        }
    }

    /// <summary>
    /// One entry per reward that is present, keyed by its analytics currency name (item types and
    /// gift boxes by their enum names), with the amount as text.
    /// </summary>
    public Dictionary<string, string> ToStringDict()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        if (MoneyReward > 0)
        {
            dict["Coins"] = MoneyReward.ToString();
        }
        if (PremiumMoneyReward > 0)
        {
            dict["Gems"] = PremiumMoneyReward.ToString();
        }
        if (ExpReward > 0)
        {
            dict["Exp"] = ExpReward.ToString();
        }
        if (ReputationReward > 0)
        {
            dict["Reputation"] = ReputationReward.ToString();
        }
        if (GiftBoxRewardType != GiftBoxType.NONE && GiftBoxRewardCount > 0)
        {
            dict[GiftBoxRewardType.ToString()] = GiftBoxRewardCount.ToString();
        }
        if (ItemRewardType != WarehouseItemType.NONE && ItemCount > 0)
        {
            dict[ItemRewardType.ToString()] = ItemCount.ToString();
        }
        return dict;
    }
}
