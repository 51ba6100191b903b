/*
 * Request payload carrying one Facebook id under the facebook_id key, set once by the constructor.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class LinkFacebookRequestData: WebsocketRequestData
{
    [JsonProperty("facebook_id")]    public string FacebookId;
    
    public LinkFacebookRequestData (string facebookId) 
    {
        FacebookId = facebookId;
    }
}
