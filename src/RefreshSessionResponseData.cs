/*
 * Reply to a session refresh giving the time spent away and the current UTC value as longs.
 */
using Newtonsoft.Json;

[System.Serializable]
public class RefreshSessionResponseData
{
    [JsonProperty("time_spent_away")]    public long TimeSpentAway;
    [JsonProperty("current_utc")]    public long CurrentUtc;
    public RefreshSessionResponseData ()
    {
    }
}
