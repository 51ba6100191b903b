using System.Collections.Generic;

/// <summary>
/// Compares RoomType values by their enum value and hashes by the underlying int, so dictionary and set
/// lookups on this enum never box it.
/// </summary>
public class RoomTypeComparer : IEqualityComparer<RoomType>
{
    public bool Equals(RoomType x, RoomType y)
    {
        return x == y;
    }

    public int GetHashCode(RoomType obj)
    {
        return (int)obj;
    }
}
