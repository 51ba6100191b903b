using System.Collections.Generic;

/// <summary>
/// Compares PropType values by their enum value and hashes by the underlying int, so dictionary and set
/// lookups on this enum never box it.
/// </summary>
public class PropTypeComparer : IEqualityComparer<PropType>
{
    public bool Equals(PropType x, PropType y)
    {
        return x == y;
    }

    public int GetHashCode(PropType obj)
    {
        return (int)obj;
    }
}
