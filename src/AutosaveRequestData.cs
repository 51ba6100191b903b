/*
 * Autosave payload for the websocket: the hospital, its lifetime statistics, the player and a
 * beauty score, each written under the snake_case key in its JsonProperty attribute. ToJson comes
 * from WebsocketRequestData.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class AutosaveRequestData: WebsocketRequestData 
{        
    [JsonProperty("hospital")]    public HospitalContainer Hospital;
    [JsonProperty("lifetime_stats")]    public HospitalAnalyticsContainer HospitalLifetimeStats;
    [JsonProperty("player")]    public PlayerContainer Player;
    [JsonProperty("beauty")]    public int Beauty;

    public AutosaveRequestData(HospitalContainer hospital, HospitalAnalyticsContainer lifetimeStats, PlayerContainer player, int beauty) 
    {
        Hospital = hospital;
        HospitalLifetimeStats = lifetimeStats;
        Player = player;
        Beauty = beauty;
    }    
}
