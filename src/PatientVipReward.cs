using System.Collections.Generic;

/// <summary>
/// The rewards a VIP gives by score: each step is granted when the visit's total score (0 to 1)
/// reaches the step's score.
/// </summary>
public class PatientVipReward
{
    public class RewardStep
    {
        public float Score;
        public RewardItem Reward;

        public RewardStep(float score, RewardItem reward)
        {
            Score = score;
            Reward = reward;
        }
    }

    public List<RewardStep> Rewards = new List<RewardStep>();

    /// <summary>
    /// The sum of every step reached at the score.
    /// </summary>
    public RewardItem GetRewardsForScore(float score)
    {
        int exp = 0;
        int money = 0;
        int premium = 0;
        int reputation = 0;
        for (int i = 0; i < Rewards.Count; i++)
        {
            if (score >= Rewards[i].Score)
            {
                exp += Rewards[i].Reward.ExpReward;
                money += Rewards[i].Reward.MoneyReward;
                premium += Rewards[i].Reward.PremiumMoneyReward;
                reputation += Rewards[i].Reward.ReputationReward;
            }
        }
        return new RewardItem(exp, money, premium, reputation, GiftBoxType.NONE, 0, WarehouseItemType.NONE, 0);
    }
}
