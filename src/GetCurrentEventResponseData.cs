/*
 * Reply describing the current city event: the event, whether the player takes part or may
 * register and at what entry fee, the player's score, goal scores, goal tiers and ranking rewards.
 * LoginResponseData carries one under event_data.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class GetCurrentEventResponseData
{
    [JsonProperty("active_event")]    public CityEventContainer ActiveEvent;
    [JsonProperty("is_participating_in_event")]    public bool IsParticipatingInEvent;
    [JsonProperty("can_register_for_event")]    public bool CanRegisterForEvent;
    [JsonProperty("entry_fee")]    public int EntryFee;
    [JsonProperty("active_event_score")]    public int ActiveEventScore;
    [JsonProperty("goal_scores")]    public int[] GoalScores;
    /// <summary>
    /// Json.NET reads the rewards object's string keys into the int keys of this dictionary.
    /// </summary>
    [JsonProperty("rewards")]    public Dictionary<int, SupportGiftContainer> RankingRewards;
    [JsonProperty("goal_tiers")]    public List<CityEventGoalTierContainer> GoalTiers;    
    public GetCurrentEventResponseData ()
    {
    }
}
