/// <summary>
/// None only marks that no preview is shown; it is never sold or loaded.
/// </summary>
public enum FloorPaintType
{
    None = 0,
    Basic,
    Wood,
    Marble,
    Festive
}
