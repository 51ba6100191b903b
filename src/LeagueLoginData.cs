/*
 * League block of the login reply, read from its leagues key: all leagues, the id of the current
 * one, when the league ends, whether leagues are locked and the minimum level they need.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class LeagueLoginData: DataContainer {
    [JsonProperty("all_leagues")]    public List<LeagueContainer> AllLeagues;
    [JsonProperty("current_league")]    public int CurrentLeagueId;
    [JsonProperty("league_end_time")]    public long LeagueEndTimestamp;
    [JsonProperty("leagues_locked")]    public bool AreLeaguesLocked;
    [JsonProperty("min_leagues_level")]    public int MinLeaguesLevel;

    public LeagueLoginData () {}
}
