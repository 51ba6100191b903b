/*
 * Pairs an action type with a string payload, serialized by Json.NET under the keys "type" and
 * "data".
 */
using Newtonsoft.Json;

public class PlayerAnalyticsAction
{
    [JsonProperty("type")]
    public ActionType ActionType;

    [JsonProperty("data")]
    public string ActionData;

    public PlayerAnalyticsAction(ActionType type, string data)
    {
        ActionType = type;
        ActionData = data;
    }
}
