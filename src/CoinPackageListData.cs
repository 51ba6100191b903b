/// <summary>
/// Holds the coin package type chosen for one list entry.
/// </summary>
public class CoinPackageListData {
    public CoinPackageType PackageType;

    // ----- METHODS -----
    public CoinPackageListData(CoinPackageType packageType) {
        PackageType = packageType;
    }
}
