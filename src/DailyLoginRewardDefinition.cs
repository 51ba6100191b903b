using System.Collections.Generic;

/// <summary>
/// Rewards of the daily login streak, one per streak day. The streak panel shows one card per entry,
/// so the list length is the streak length.
/// </summary>
public class DailyLoginRewardDefinition
{
    /// <summary>
    /// One reward of the daily login streak. Each day grants a single kind of reward, because the
    /// streak card shows only the first non-zero kind (money, diamonds, reputation, item, gift box).
    /// </summary>
    public class StreakReward
    {
        public int MoneyReward;
        public int PremiumMoneyReward;
        public int ReputationReward;
        public WarehouseItemType ItemReward;
        public int ItemCount;
        public GiftBoxType GiftBoxReward;
        public int GiftBoxCount;

        public StreakReward(int moneyReward = 0, int premiumMoneyReward = 0, int reputationReward = 0,
            WarehouseItemType itemReward = WarehouseItemType.NONE, int itemCount = 0,
            GiftBoxType giftBoxReward = GiftBoxType.NONE, int giftBoxCount = 0)
        {
            MoneyReward = moneyReward;
            PremiumMoneyReward = premiumMoneyReward;
            ReputationReward = reputationReward;
            ItemReward = itemReward;
            ItemCount = itemCount;
            GiftBoxReward = giftBoxReward;
            GiftBoxCount = giftBoxCount;
        }

        /// <summary>
        /// A new RewardItem on every call, so granting or changing one card's reward never
        /// touches the catalogue.
        /// </summary>
        public RewardItem CreateRewardItem()
        {
            return new RewardItem(0, MoneyReward, PremiumMoneyReward, ReputationReward, GiftBoxReward, GiftBoxCount, ItemReward, ItemCount);
        }
    }

    /// <summary>
    /// Day 1 is the first entry. The week builds up from coins to a Super gift box on day 7; the
    /// amounts sit next to the other small rewards of the game (the rate-game reward of 2 diamonds,
    /// the tutorial dialog reward of 150 coins, herbal tea as the first producible cure).
    /// </summary>
    private static readonly List<StreakReward> streakRewards = new List<StreakReward>()
    {
        new StreakReward(moneyReward: 250),
        new StreakReward(itemReward: WarehouseItemType.Booster_HerbalTea, itemCount: 3),
        new StreakReward(premiumMoneyReward: 2),
        new StreakReward(moneyReward: 750),
        new StreakReward(itemReward: WarehouseItemType.Misc_Blueprint, itemCount: 2),
        new StreakReward(giftBoxReward: GiftBoxType.Basic, giftBoxCount: 1),
        new StreakReward(giftBoxReward: GiftBoxType.Super, giftBoxCount: 1),
    };

    public static int GetRewardsCount()
    {
        return streakRewards.Count;
    }

    /// <summary>
    /// The day is zero-based: day 0 is the first streak day. Out of range days return null, which
    /// the streak card treats as a card with nothing to show.
    /// </summary>
    public static RewardItem GetStreakReward(int day)
    {
        if (day < 0 || day >= streakRewards.Count)
        {
            return null;
        }

        return streakRewards[day].CreateRewardItem();
    }
}
