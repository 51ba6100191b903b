/*
 * Settings reply pairing a group id with reward video settings; the JsonConstructor attribute has
 * Json.NET build it through the parameterless constructor.
 */
using Newtonsoft.Json;

[System.Serializable]
public class GroupSettingsResponseData: DataContainer {	
    [JsonProperty("group_id")]    public string GroupId;	
	[JsonProperty("reward_video_settings")]	public RewardVideoSettingsResponseData RewardVideoSettings;

	[JsonConstructor]    public GroupSettingsResponseData () {}
}
