/// <summary>
/// None must stay the default: the server's per-type caps map unknown names to default(RewardVideoType).
/// The others follow RewardVideoDefinition's table.
/// </summary>
public enum RewardVideoType
{
    None = 0,
    BlueprintReward,
    DiamondReward,
    MedicalProductionTime,
    RoomConstructionTime,
    RoomUpgrade,
    StaffStatsBoost,
    Cheater
}
