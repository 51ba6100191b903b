/*
 * Ping reply with two flags, maintenance and lost session, both false when their keys are missing.
 */
using Newtonsoft.Json;

[System.Serializable]
public class PingResponseData
{
    [JsonProperty("maintenance")]    public bool IsMaintenance = false;
    [JsonProperty("lost_session")]    public bool HasLostSession = false;

    public PingResponseData ()
    {
    }
}
