/// <summary>
/// The shop casts its prop tab index to this value.
/// </summary>
public enum ShopModeProps
{
    Statues,
    Chairs,
    Plants,
    VendingMachines,
    Bins
}
