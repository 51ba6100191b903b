using System.Collections.Generic;

/// <summary>
/// Compares PatientSubClass values by their enum value and hashes by the underlying int, so dictionary and set
/// lookups on this enum never box it.
/// </summary>
public class PatientSubClassComparer : IEqualityComparer<PatientSubClass>
{
    public bool Equals(PatientSubClass x, PatientSubClass y)
    {
        return x == y;
    }

    public int GetHashCode(PatientSubClass obj)
    {
        return (int)obj;
    }
}
