/// <summary>
/// Marks a gift box card as regular or rare; Regular is the default.
/// </summary>
public enum RewardItemQuality
{
    Regular,
    Rare
}
