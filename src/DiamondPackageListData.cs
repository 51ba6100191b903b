/// <summary>
/// Holds the diamond package type chosen for one list entry.
/// </summary>
public class DiamondPackageListData {
    public DiamondPackageType PackageType;

    // ----- METHODS -----
    public DiamondPackageListData(DiamondPackageType packageType) {
        PackageType = packageType;
    }
}
