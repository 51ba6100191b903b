/*
 * Request payload sending an event's total score and its per-goal scores, under total_score and
 * goal_scores.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class SaveEventScoreRequestData : WebsocketRequestData
{
    [JsonProperty("total_score")] public int TotalScore;
    [JsonProperty("goal_scores")]    public int[] EventScores;
    public SaveEventScoreRequestData (int totalScore, int[] eventScores)
    {
        TotalScore = totalScore;
        EventScores = eventScores;
    }
    
}
