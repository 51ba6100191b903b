/// <summary>
/// The premium shop lists the packages in this order.
/// </summary>
public enum CoinPackageType
{
    MoneySmall,
    MoneyMedium
}
