/// <summary>
/// Shop tabs by purpose, as indices for ShopUIController.ChangeStoreMode, which takes an int.
/// </summary>
public static class ShopController
{
    public static class StoreMode
    {
        /// <summary>
        /// Gift boxes are sold in the premium tab, beside the diamond and coin packages.
        /// </summary>
        public const int SHOP_GIFT = (int)ShopCardDisplayMode.Premium;
    }
}
