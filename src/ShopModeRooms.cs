/// <summary>
/// The shop casts its room tab index to this value; the shop opens on Diagnostic.
/// </summary>
public enum ShopModeRooms
{
    Diagnostic,
    Treatment,
    Utility
}
