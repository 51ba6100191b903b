/*
 * League group reply: the players in the group plus two plain integer counts, read from
 * promoted_players and relegated_players.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class GetLeagueResponseData {
    [JsonProperty("group_players")]    public List<LeaderboardPlayerContainer> GroupPlayers;
    [JsonProperty("promoted_players")]    public int PromotedPlayers; 
    [JsonProperty("relegated_players")]    public int RelegatedPlayers;
}
