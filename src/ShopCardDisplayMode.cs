/// <summary>
/// Tab index into ShopUIController's card lists: premium, prop, room, submenu.
/// </summary>
public enum ShopCardDisplayMode
{
    Premium = 0,
    Props,
    Rooms,
    SubMenu
}
