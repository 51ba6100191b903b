/*
 * Request payload carrying an array of Facebook ids under facebook_ids; the constructor stores the
 * caller's array as given.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class GetFacebookLeaderboardRequestData: WebsocketRequestData {
    [JsonProperty("facebook_ids")]    public string[] FacebookIds;
    public GetFacebookLeaderboardRequestData (string[] facebookIds)
    {
        FacebookIds = facebookIds;
    }
}
