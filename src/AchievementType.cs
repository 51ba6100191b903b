/// <summary>
/// Keys of each achievement's progress, unlocked tiers and synced tiers.
/// </summary>
public enum AchievementType
{
    CurePatients,
    CureVipPatients,
    CureSpecialRequestPatients,
    EquipStaff,
    EquipRooms,
    OpenBox
}
