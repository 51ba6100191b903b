/// <summary>
/// Lengths of game time in seconds.
/// </summary>
public static class GameTimeConstants
{
    public const float Minute = 60f;
    public const float Hour = 60f * Minute;
    public const float Day = 24f * Hour;
}
