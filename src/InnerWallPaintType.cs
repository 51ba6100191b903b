/// <summary>
/// None only marks that no preview is shown; it is never sold or loaded.
/// </summary>
public enum InnerWallPaintType
{
    None = 0,
    Basic,
    Mint,
    Wallpaper,
    Festive
}
