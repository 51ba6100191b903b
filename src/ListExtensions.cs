/*
 * Extension helpers for lists that shuffle, pick a random element, count occurrences and join
 * items into text. Randomness comes from one shared static generator unless the caller passes its
 * own, which allows seeded, repeatable results.
 */
using System.Collections.Generic;
using System.Text;

internal static class ListExtensions
{
    private static System.Random rng = new System.Random();

    /// <summary>
    ///     FisherYates-Shuffle
    /// </summary>
    public static void Shuffle<T>(this IList<T> list, System.Random rnd = null)
    {
        int n = list.Count;
        var currentRng = rng;
        if (rnd != null)
            currentRng = rnd;

        // Walks from the last index down, and each position n swaps with a random index in 0..n
        // inclusive, so a list of 0 or 1 items is left unchanged.
        while (n > 1)
        {
            n--;
            int k = currentRng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public static bool IsEmpty<T>(this IList<T> list)
    {
        return list.Count == 0;
    }

    public static T Choose<T>(this IList<T> list, System.Random rnd = null)
    {
        // An empty list yields default(T), such as null or 0, instead of throwing.
        if (list.IsEmpty())
            return default;

        var currentRng = rng;
        if (rnd != null)
            currentRng = rnd;

        var i = currentRng.Next(0, list.Count);
        return list[i];
    }

    public static Dictionary<T, int> FrequencyDict<T>(this IList<T> list)
    {
        Dictionary<T, int> result = new Dictionary<T, int>();

        if (list.IsEmpty())
            return result;

        for (int i = 0; i < list.Count; i++)
            if (result.ContainsKey(list[i]))
                result[list[i]]++;
            else
                result[list[i]] = 1;

        return result;
    }

    public static string ToPrettyString<T>(this IList<T> list)
    {
        var sb = new StringBuilder();
        // Items are separated by ", " with none after the last, so 1, 2 and 3 give "1, 2, 3".
        for (int i = 0; i < list.Count; i++)
        {
            sb.Append(list[i].ToString());
            if (i != list.Count - 1)
                sb.Append(", ");
        }

        return sb.ToString();
    }
}
