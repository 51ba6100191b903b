/// <summary>
/// A data-free entry type marking a diamond reward video item.
/// </summary>
public class DiamondRewardVideoListData {
    // ----- METHODS -----
    public DiamondRewardVideoListData() { }
}
