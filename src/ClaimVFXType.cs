/// <summary>
/// Kinds of claim visual effect, numbered from zero in declaration order.
/// </summary>
public enum ClaimVFXType
{
    Coin,
    Heart,
    Diamond,
    Star,
    RoomStorage
}
