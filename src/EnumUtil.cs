using System;
using System.Linq;

/// <summary>
/// Typed helpers over System.Enum.
/// </summary>
public static class EnumUtil
{
    /// <summary>
    /// Each value once, in the order of their underlying numbers, though several names may share it.
    /// </summary>
    public static T[] GetValues<T>() where T : struct, Enum
    {
        return Enum.GetValues(typeof(T)).Cast<T>().Distinct().ToArray();
    }

    public static int GetLength<T>() where T : struct, Enum
    {
        return GetValues<T>().Length;
    }

    public static bool IsDefined<T>(object value) where T : struct, Enum
    {
        return Enum.IsDefined(typeof(T), value);
    }
}
