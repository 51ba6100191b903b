/*
 * Request payload carrying one Google id under the google_id key, set once by the constructor.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class LinkGoogleRequestData: WebsocketRequestData
{
    [JsonProperty("google_id")] public string GoogleId;

    public LinkGoogleRequestData (string googleId)
    {
        GoogleId = googleId;
    }
}
