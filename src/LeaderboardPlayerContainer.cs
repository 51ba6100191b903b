/*
 * Holds one leaderboard entry as received; the score is read from the reputation field.
 */
using Newtonsoft.Json;

public class LeaderboardPlayerContainer : DataContainer
{
	[JsonProperty ("reputation")]
	public long Score;
	[JsonProperty ("rank")]
	public int Rank;
	[JsonProperty ("name")]
	public string Name;
	[JsonProperty ("player_id")]
	public string PlayerId;
	[JsonProperty ("facebook_id")]
	public string FacebookId;
	[JsonProperty ("level")]
	public int Level;
	[JsonProperty ("beauty")]
	public int Beauty;

	/// <summary>
	/// Not serialized; it is set locally to mark the current player's entry.
	/// </summary>
	[JsonIgnore]
	public bool IsOwnPlayer;

	public LeaderboardPlayerContainer ()
	{
	}
}
