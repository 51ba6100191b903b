/// <summary>
/// Values count from zero in declaration order: Free, ValidPlacement, then InvalidPlacement.
/// </summary>
public enum ItemPlacementState
{
    Free,
    ValidPlacement,
    InvalidPlacement
}
