/// <summary>
/// The premium shop lists the packages in this order, smallest first.
/// </summary>
public enum DiamondPackageType
{
    DiamondSmall,
    DiamondMedium,
    DiamondLarge,
    DiamondVeryLarge,
    DiamondXL,
    DiamondXXXL
}
