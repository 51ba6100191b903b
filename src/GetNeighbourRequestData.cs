/*
 * Request naming a neighbour by player id and Facebook id; the constructor takes the player id
 * first, and it is serialized under the id key.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class GetNeighbourRequestData: WebsocketRequestData {
    [JsonProperty("facebook_id")]    public string FacebookId;
    [JsonProperty("id")]    public string PlayerId;
    public GetNeighbourRequestData (string id, string facebookId)
    {
        PlayerId = id;
        FacebookId = facebookId;
    }
}
