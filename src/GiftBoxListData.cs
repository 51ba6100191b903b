/// <summary>
/// Holds the gift box type chosen for one list entry.
/// </summary>
public class GiftBoxListData {
    public GiftBoxType GiftBoxType;

    // ----- METHODS -----
    public GiftBoxListData(GiftBoxType giftBoxType) {
        GiftBoxType = giftBoxType;
    }
}
