/*
 * Builds TextMeshPro rich text for inline icons and colors, colors prices by whether the current
 * player can pay, toggles DoozyUI elements by name and starts or stops DOTween animations.
 * HexToColor turns six-digit hex strings into opaque colors.
 */
using System.Globalization;
using DG.Tweening;
using DoozyUI;
using UnityEngine;
using Color = UnityEngine.Color;

public class UIUtil
{
#region Functions

    /// <summary>
    /// Returns a TextMeshPro sprite tag, and any icon type without a case returns an empty string.
    /// </summary>
    public static string GetInlineIcon(IconType type)
    {
        switch (type)
        {
            case IconType.Coin:
                return ("<sprite name=\"coin\">");
            case IconType.Diamond:
                return ("<sprite name=\"diamond\">");
            case IconType.Star:
                return ("<sprite name=\"star\">");
            case IconType.Heart:
                return ("<sprite name=\"heart\">");
            case IconType.Skill:
                return ("<sprite name=\"skill\">");
            case IconType.Charisma:
                return ("<sprite name=\"charisma\">");
            case IconType.Stamina:
                return ("<sprite name=\"stamina\">");
            case IconType.HappyFace:
                return ("<sprite name=\"happy_face\">");
            case IconType.SadFace:
                return ("<sprite name=\"sad_face\">");
            case IconType.RedCross:
                return ("<sprite name=\"red_cross\">");
            case IconType.Clock:
                return ("<sprite name=\"clock\">");
            case IconType.Energy:
                return ("<sprite name=\"energy\">");
            case IconType.PlayVideo:
                return ("<sprite name=\"play\">");
            case IconType.Trophy:
                return ("<sprite name=\"leagues_medal_icon\">");
        }

        return string.Empty;
    }

    public static string GetColoredText(string color, params string[] text)
    {
        if (text == null || color == null)
            return string.Empty;

        // Parts are joined with no separator, so color "red" with "a" and "b" gives
        // <color=red>ab</color>.
        return string.Format("<color={0}>{1}</color>", color, string.Join(string.Empty, text));
    }

    public static string GetMoneyBasedColoredText(long price, Currency currency)
    {
        string color;
        // Text is white when the current player can afford the price in that currency and red
        // otherwise.
        if (PlayerProfile.CurrentPlayer.CanPay(price, currency))
            color = Constants.HexColorWhite;
        else
            color = Constants.HexColorRed;

        return GetColoredText(color, price.ToString());
    }

    /// <summary>
    /// Only the sign of the tier matters, so -2 gives red and 3 gives green.
    /// </summary>
    public static string GetColorTier(int tier)
    {
        if (tier < 0)
            return Constants.HexColorRed;
        else if (tier == 0)
            return Constants.HexColorWhite;
        else
            return Constants.HexColorGreen;
    }

    public static void ShowHideUiElement(UIElement element, bool flag, bool instant = false)
    {
        if (element == null)
            return;

        // The UIElement overload forwards its name, so both overloads share the null guard and the
        // show and hide logic.
        ShowHideUiElement(element.elementName, flag, instant);
    }

    public static void ShowHideUiElement(string elementName, bool flag, bool instant = false)
    {
        if (elementName == null)
            return;

        if (flag)
        {
            UIManager.ShowUiElement(elementName, instant);
        }
        else
        {
            UIManager.HideUiElement(elementName, instant);
        }
    }

    public static void StartStopDoTweenAnim(DOTweenAnimation anim, bool start)
    {
        if (anim == null)
            return;

        if (start)
        {
            // Rewinding before restarting makes the animation begin from its first frame each
            // time.
            anim.DORewind();
            anim.DORestart();
            anim.DOPlay();
        }
        else
        {
            // Stopping rewinds before pausing, so the target is left in its starting state rather
            // than mid-animation.
            anim.DORewind();
            anim.DOPause();
        }
    }

    public static Color HexToColor(string hex)
    {
        if (hex.StartsWith("#"))
        {
            hex = hex.Remove(0, 1);
        }

        // Expects at least six hex digits after an optional #, so "#FF8000" gives 255, 128, 0;
        // alpha is always 255 and any further digits are ignored.
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

#endregion

    public enum IconType
    {
        /// <summary>
        /// Numbers are explicit, so each member keeps its value regardless of its position, as with
        /// Trophy at 14 after BrokenHeart.
        /// </summary>
        Coin = 1,
        Diamond = 2,
        Star = 3,
        Heart = 4,
        Skill = 5,
        Charisma = 6,
        Stamina = 7,
        HappyFace = 8,
        SadFace = 9,
        RedCross = 10,
        Clock = 11,
        Energy = 12,
        PlayVideo = 13,
        BrokenHeart = 15,
        Trophy = 14
    }
}
