using UnityEngine;

// This class stores a range of ranks together with the rewards given
// for reaching them.
public class CityEventRankingRewardData {
	/// <summary>
	/// Stored zero-based; the list item adds one before showing it.
	/// </summary>
	public int StartRank;				// The best rank earned to receive these rewards
	public int EndRank;					// The last rank earned to receive these rewards
	/// <summary>
	/// Shared with the event manager's reward map.
	/// </summary>
	public SupportGiftContainer Rewards; // Container with the rewards
}
