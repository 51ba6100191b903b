/*
 * Reply carrying an updated player under the player key.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class UpdatePlayerResponseData
{
    [JsonProperty("player")]    public PlayerContainer Player;

    public UpdatePlayerResponseData()
    {
    }
}
