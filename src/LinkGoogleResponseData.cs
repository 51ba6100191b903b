/*
 * Reply carrying a player under linked_player and a text message; either stays null when missing.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class LinkGoogleResponseData
{
    [JsonProperty("linked_player")] public PlayerContainer LinkedPlayer;
    [JsonProperty("message")]   public string Message;

    public LinkGoogleResponseData()
    {
    }
}
