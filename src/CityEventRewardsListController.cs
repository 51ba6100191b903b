using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;

// This class handles the list of all available rewards and which ranks
// need to be earned to receieve them.
public class CityEventRewardsListController : EnhancedListController  {

	/*------------------------*\
	|*  Refresh & Initialize  *|
	\*------------------------*/

	public void Refresh() {
		// The first time the data is requested, we need to generate the
		// ranking reward data
		if (Data.IsEmpty()) {
			InitData();
		}

		// Reloads every time, even when the data already exists.
		ScrollView.ReloadData();
	}

	private void InitData() {

		// Generate a ranking reward container for each type of reward
		foreach (KeyValuePair<int, SupportGiftContainer> rewardPair in CityEventManager.Rewards) {
			// Each reward map key becomes the start rank of a tier.
			CityEventRankingRewardData rankData = new CityEventRankingRewardData();
			rankData.StartRank = rewardPair.Key;
			rankData.Rewards = rewardPair.Value;
			Data.Add(rankData);
		}

		// Make sure the data is sorted by the starting rank, lowest to highest
		Data.Sort(delegate(object d1, object d2) {
			CityEventRankingRewardData data1 = (CityEventRankingRewardData)d1;
			CityEventRankingRewardData data2 = (CityEventRankingRewardData)d2;
			// Ascending start rank, so index 0 is the best tier.
			return data1.StartRank.CompareTo(data2.StartRank);
		});

		// Fill in the end ranks. It has to be done in reverse order
		int endRank = -1;
		// Walks from the worst tier up so each tier can end just before the start rank of the one after it.
		for (int i = Data.Count - 1; i >= 0; i--) {
			CityEventRankingRewardData rankData = (CityEventRankingRewardData)Data[i];

			// The last entry has no following entry, so its
			// end rank is set just below its own start rank.
			if (endRank == -1) {
				// The last tier's end lies below its start, which the list item shows as "N+".
				endRank = rankData.StartRank - 1;
			}

			// Example: start ranks 0, 1, 5 get end ranks 0, 4, 4; no rank falls in two tiers.
			rankData.EndRank = endRank;

			// Ensure the end rank for the next rankData is set
			endRank = rankData.StartRank - 1;
		}
	}

	public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex) {
		// Assumes every cell view of this scroller is a reward list item.
		CityEventRankingRewardListItem item = cellView as CityEventRankingRewardListItem;

		CityEventRankingRewardData rankData = Data[dataIndex] as CityEventRankingRewardData;
		item.Refresh(rankData);
	}
}
