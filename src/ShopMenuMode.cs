/// <summary>
/// Tab indices for ShopUIController.ChangeStoreMode, which takes an int, so these are int constants
/// rather than enum values.
/// </summary>
public static class ShopMenuMode
{
    public const int Rooms = (int)ShopCardDisplayMode.Rooms;
}
