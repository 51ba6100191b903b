/// <summary>
/// The paint shop casts its tab index to this value; in the order both switches on it list the modes.
/// </summary>
public enum PaintShopMode
{
    Floors,
    OuterWalls,
    InnerWalls
}
