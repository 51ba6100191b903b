/// <summary>
/// Clockwise from UP. Saved as a number with each grid item.
/// </summary>
public enum ItemRotation
{
    UP,
    RIGHT,
    DOWN,
    LEFT
}
