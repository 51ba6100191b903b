/// <summary>
/// Colours of the rich-text UI, as "#RRGGBB" strings for UIUtil.GetColoredText and UIUtil.HexToColor.
/// </summary>
public static class Constants
{
    public const string HexColorWhite = "#FFFFFF";
    public const string HexColorRed = "#FF4A4A";
    public const string HexColorGreen = "#5EDB4A";
    public const string HexColorYellow = "#FFD93D";
    public const string HexColorDarkGrey = "#4A4A4A";
    public const string HexColorLightGold = "#FFE9A3";
    public const string HexColorLightBlue = "#8FD3FF";
}
