using System.Collections.Generic;

/// <summary>
/// One reputation rank: the reputation it starts at, its name and, for each patient need, the
/// quality patients expect at this rank as the need managers' int code (0 means they do not care).
/// </summary>
public class PlayerReputationLevel
{
    private string nameKey;
    public int RequiredReputation;
    private Dictionary<PatientNeedType, int> expectedNeedQualities;

    public PlayerReputationLevel(string nameKey, int requiredReputation, Dictionary<PatientNeedType, int> expectedNeedQualities)
    {
        this.nameKey = nameKey;
        RequiredReputation = requiredReputation;
        this.expectedNeedQualities = expectedNeedQualities;
    }

    public string Name
    {
        get { return LocalizationManager.GetText(nameKey); }
    }

    /// <summary>
    /// Needs not listed for the rank are not expected.
    /// </summary>
    public int GetExpectedNeedQuality(PatientNeedType needType)
    {
        int quality;
        if (expectedNeedQualities != null && expectedNeedQualities.TryGetValue(needType, out quality))
        {
            return quality;
        }
        return 0;
    }
}
