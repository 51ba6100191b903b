/*
 * Reward video settings: an optional diamond reward, the maximum number of videos per video type
 * and whether blueprint videos are enabled.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class RewardVideoSettingsResponseData: DataContainer {
	/// <summary>
	/// NullValueHandling.Ignore skips a JSON null, so an absent or null reward leaves the field
	/// null, distinct from a reward of 0.
	/// </summary>
	[JsonProperty("rv_diamond_reward", NullValueHandling=NullValueHandling.Ignore)]	public int? RVDiamondReward;
    [JsonProperty("reward_videos_number")]
    [JsonConverter(typeof(DefaultUnknownEnumConverter), default(RewardVideoType))]
    public Dictionary<RewardVideoType, int> MaxVideosPerType;
    [JsonProperty("blueprints_rv_enabled")]	public bool BlueprintsRVEnabled;    
	[JsonConstructor]    public RewardVideoSettingsResponseData () {}
}
