/// <summary>
/// Regular is the coin currency and Premium the diamonds. Money, Coins and Normal are the other
/// spellings callers use for coins (they test them against prices made with Currency.Regular).
/// </summary>
public enum Currency
{
    Regular = 0,
    Premium = 1,
    Money = Regular,
    Coins = Regular,
    Normal = Regular
}
