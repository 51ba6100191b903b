/// <summary>
/// Double is the shop card's name for the NonPayer sale, the one that doubles the diamonds; see
/// DiamondPackageSaleType.
/// </summary>
public enum PremiumSaleType
{
    General = 0,
    NonPayer = 1,
    Double = NonPayer
}
