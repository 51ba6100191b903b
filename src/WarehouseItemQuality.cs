/// <summary>
/// Gear rarity, lowest first.
/// </summary>
public enum WarehouseItemQuality
{
    RARE,
    GOLD,
    EPIC
}
