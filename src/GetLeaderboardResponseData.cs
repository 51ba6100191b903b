/*
 * Leaderboard reply: ranked players plus the requesting player's rank. NeighbourRequestManager
 * caches one and can build a local one for debug play.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class GetLeaderboardResponseData {
    [JsonProperty("leaderboard")]    public List<LeaderboardPlayerContainer> LeaderboardPlayers;
    [JsonProperty("player_rank")]    public int PlayerRank;
}
