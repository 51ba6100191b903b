using UnityEngine;

/// <summary>
/// What a VIP notices on the way through the hospital (cells crossed, their beauty and filth) and
/// the score and rewards that follow from it, with the VIP's health and happiness.
/// </summary>
public class PatientVipData
{
    /// <summary>
    /// Score steps of the rewards, from a quarter to a full score.
    /// </summary>
    private static readonly float[] RewardScores = { 0.25f, 0.5f, 0.75f, 1f };

    public int CellsCrossed;
    public int TotalBeauty;
    public int FilthyCellsCrossed;
    public float BeautyBonus;
    public bool IsTutorialVip;

    private Patient patient;
    private PatientVipReward progressiveRewards;

    public PatientVipData(Patient patient)
    {
        this.patient = patient;
    }

    public PatientVipReward ProgressiveRewards
    {
        get
        {
            if (progressiveRewards == null)
            {
                GenerateRewards();
            }
            return progressiveRewards;
        }
    }

    public void CellWalkedOver(GridCell cell)
    {
        if (cell == null || cell.IsRoomOwned)
        {
            return;
        }
        CellsCrossed++;
        TotalBeauty += cell.HappinessModifier;
        if (cell.IsReallyFilthy)
        {
            FilthyCellsCrossed++;
        }
    }

    /// <summary>
    /// A VIP booster raises the beauty score.
    /// </summary>
    public void ApplyVipBooster()
    {
        BeautyBonus += GalvoviaSettings.VipBoostEffect;
    }

    public float GetHealthScore()
    {
        return patient != null ? Mathf.Clamp01(patient.Health / patient.MaxHealth) : 0f;
    }

    public float GetHappinessScore()
    {
        return patient != null ? Mathf.Clamp01(patient.Happiness / patient.MaxHappiness) : 0f;
    }

    /// <summary>
    /// The average beauty of the cells crossed against the beauty expected at the player's level
    /// (from VipMinLvlExpectedAvgBeauty to VipMaxLvlExpectedAvgBeauty), less a penalty per filthy
    /// cell, plus boosters.
    /// </summary>
    public float GetBeautyScore()
    {
        int level = PlayerProfile.CurrentPlayer != null ? PlayerProfile.CurrentPlayer.Level : 1;
        float levelRatio = Mathf.Clamp01((float)(level - GalvoviaSettings.HelicopterUnlockLevel) / Mathf.Max(1, GalvoviaSettings.PlayerLevels.Length - GalvoviaSettings.HelicopterUnlockLevel));
        float expected = Mathf.Lerp(GalvoviaSettings.VipMinLvlExpectedAvgBeauty, GalvoviaSettings.VipMaxLvlExpectedAvgBeauty, levelRatio);
        float average = CellsCrossed > 0 ? (float)TotalBeauty / CellsCrossed : 0f;
        float score = average / expected - FilthyCellsCrossed * GalvoviaSettings.VipFilthyCellPenalty + BeautyBonus;
        return Mathf.Clamp01(score);
    }

    public float GetTotalScore()
    {
        return Mathf.Clamp01((GetHealthScore() + GetHappinessScore() + GetBeautyScore()) / 3f);
    }

    /// <summary>
    /// Builds the reward steps; the VIP's name seeds them, so a loaded VIP offers the same ones.
    /// </summary>
    public void GenerateRewards()
    {
        progressiveRewards = new PatientVipReward();
        int seed = patient != null ? PatientManager.GetDialogSeedFromPatient(patient.Name) : 0;
        System.Random random = new System.Random(seed);
        int level = PlayerProfile.CurrentPlayer != null ? PlayerProfile.CurrentPlayer.Level : 1;
        int baseMoney = (int)(GalvoviaSettings.BaseVipPatientMoneyReward + level * GalvoviaSettings.VipPatientMoneyRewardPlayerLevelMod);
        int baseExp = (int)(GalvoviaSettings.BaseVipPatientExpReward + level * GalvoviaSettings.VipPatientExpRewardPlayerLevelMod);
        for (int i = 0; i < RewardScores.Length; i++)
        {
            RewardItem reward;
            if (i == RewardScores.Length - 1)
            {
                reward = new RewardItem(0, 0, 1 + random.Next(3), 0, GiftBoxType.NONE, 0, WarehouseItemType.NONE, 0);
            }
            else if (i % 2 == 0)
            {
                reward = new RewardItem(0, baseMoney * (i + 1), 0, 0, GiftBoxType.NONE, 0, WarehouseItemType.NONE, 0);
            }
            else
            {
                reward = new RewardItem(baseExp * (i + 1), 0, 0, 0, GiftBoxType.NONE, 0, WarehouseItemType.NONE, 0);
            }
            progressiveRewards.Rewards.Add(new PatientVipReward.RewardStep(RewardScores[i], reward));
        }
    }

    /// <summary>
    /// Everything the VIP's score has reached.
    /// </summary>
    public RewardItem GetReceivedRewards()
    {
        return ProgressiveRewards.GetRewardsForScore(GetTotalScore());
    }
}
