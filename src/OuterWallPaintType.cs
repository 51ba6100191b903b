/// <summary>
/// None only marks that no preview is shown; it is never sold or loaded.
/// </summary>
public enum OuterWallPaintType
{
    None = 0,
    Basic,
    Brick,
    Stone,
    Festive
}
