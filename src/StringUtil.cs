using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class StringUtil
{
    public static string GetTimeString(float timeInSeconds, bool addSecond = true)
    {
        if (timeInSeconds <= 0)
            return CreateTimeString(LocalizationManager.GetText("TIME_SECONDS"), 0);

        // Adding one second rounds the display up, so 59.4 seconds becomes 60.4 and reads as one
        // minute and zero seconds.
        if (addSecond)
            timeInSeconds += 1;

        var timespan = TimeSpan.FromSeconds(timeInSeconds);

        // The largest nonzero unit and the one below it are shown, and smaller parts are dropped;
        // for example 90000 seconds plus one gives 1 day and 1 hour.
        if (timespan.Days > 0)
            return CreateTimeString(
                LocalizationManager.GetText("TIME_DAYS"), timespan.Days,
                LocalizationManager.GetText("TIME_HOURS"), timespan.Hours
            );

        if (timespan.Hours > 0)
            return CreateTimeString(
                LocalizationManager.GetText("TIME_HOURS"), timespan.Hours,
                LocalizationManager.GetText("TIME_MINUTES"), timespan.Minutes
            );

        if (timespan.Minutes > 0)
            return CreateTimeString(
                LocalizationManager.GetText("TIME_MINUTES"), timespan.Minutes,
                LocalizationManager.GetText("TIME_SECONDS"), timespan.Seconds
            );

        return CreateTimeString(LocalizationManager.GetText("TIME_SECONDS"), timespan.Seconds);
    }

    /// <summary>
    /// Each placeholder is a localized format string with a {0} slot, and the default amount2 of -1
    /// leaves out the second part.
    /// </summary>
    private static string CreateTimeString(string placeholder1, int amount1, string placeholder2 = null, int amount2 = -1)
    {
        var formatString = string.Format(placeholder1, amount1);

        string appendix = string.Empty;

        if (placeholder2 != null && amount2 >= 0)
            appendix = " " + string.Format(placeholder2, amount2);

        return formatString + appendix;
    }

    public static string GetPremiumCostString(int cost, bool onlyCost = true, bool inlineDiamond = true)
    {
        if (cost == 0)
            return LocalizationManager.GetText("GENERIC_INFO_INSTANT_ACTION_FREE");

        var diamondIcon = inlineDiamond ? UIUtil.GetInlineIcon(UIUtil.IconType.Diamond) : " ";
        // For a cost of 50 this gives 50 followed by the inline diamond sprite tag, or "50 " when
        // inlineDiamond is false.
        string returnString = string.Format("{0}{1}",
            cost,
            diamondIcon);

        if (!onlyCost)
        {
            string format = LocalizationManager.GetText("GENERIC_INFO_INSTANT_ACTION_COST");
            returnString = string.Format(format, returnString);
        }

        return returnString;
    }

    public static string DictionaryToString(Dictionary<string, object> dict)
    {
        string output = "\n";
        foreach (var key in dict.Keys)
            output += key.ToString() + " = " + dict[key].ToString() + "\n";
        return output;
    }

    public static int HammingDistance(string a, string b)
    {
        // Unequal lengths return int.MaxValue as a maximal distance instead of comparing; "abc"
        // against "abd" gives 1.
        if (a.Length != b.Length)
        {
            return int.MaxValue;
        }

        char[] aChars = a.ToCharArray();
        char[] bChars = b.ToCharArray();

        int hammingDistance = 0;

        for (int i = 0; i < aChars.Length; i++)
        {
            if (aChars[i] != bChars[i])
            {
                hammingDistance++;
            }
        }

        return hammingDistance;
    }

    public static string EncodeNonAsciiCharacters(string value)
    {
        StringBuilder sb = new StringBuilder();

        foreach (char c in value)
        {
            if (c > 127)
            {
                // This character is too big for ASCII
                string encodedValue = "\\u" + ((int) c).ToString("x4");
                sb.Append(encodedValue);
            }
            else
            {
                sb.Append(c);
            }
        }

        return sb.ToString();
    }

    public static string DecodeEncodedNonAsciiCharacters(string value)
    {
        return Regex.Replace(
            value,
            @"\\u(?<Value>[a-fA-F0-9]{4})",
            m => ((char) int.Parse(m.Groups["Value"].Value, NumberStyles.HexNumber)).ToString());
    }
}
