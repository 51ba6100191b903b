/*
 * Login reply: player, hospital, lifetime statistics, support gifts, league and current event
 * data, timing values and several server flags. The boolean flags start false, so a key the server
 * leaves out reads as false rather than failing. Leagues and event data arrive as nested objects
 * of their own response types.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class LoginResponseData {        
    [JsonProperty("player")]    public PlayerContainer PlayerContainer;
    [JsonProperty("hospital")]  public HospitalContainer HospitalContainer;
    [JsonProperty("lifetime_stats")] public HospitalAnalyticsContainer LifetimeStats;

    [JsonProperty("support_gifts")] public List<SupportGiftContainer> SupportGifts;


    [JsonProperty("leagues")] public LeagueLoginData LeaguesData;
    [JsonProperty("event_data")] public GetCurrentEventResponseData CurrentEventData;
    /// <summary>
    /// Both timing values are kept as long; their units are set by the server.
    /// </summary>
    [JsonProperty("time_spent_away")]    public long TimeSpentAway;
    [JsonProperty("current_utc")]    public long CurrentUtc;
	[JsonProperty("is_maintenance")]    public bool IsMaintenance = false;
    [JsonProperty("should_update_game")] public bool ShouldUpdateGame = false;
    [JsonProperty("should_register")]    public bool ShouldRegister = false;
    [JsonProperty("active_session_exists")]    public bool ActiveSessionExists = false;
	[JsonProperty("soomla_enabled")]	public bool SoomlaEnabled = false;
    
    [JsonConstructor]    public LoginResponseData () {}
}
