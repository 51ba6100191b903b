/*
 * Reply to saving an event score, carrying the updated leaderboard.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class SaveEventScoreResponseData {    
    [JsonProperty("leaderboard")]    public GetLeaderboardResponseData Leaderboard;
}
