using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EnhancedUI.EnhancedScroller;

// This class handles the logic and visuals behind the cards used to represent specific
// city event ranking rewards
public class CityEventRankingRewardListItem : EnhancedScrollerCellView {

	/*---------------*\
	|*  Public       *|
	\*---------------*/

	public TextMeshProUGUI TargetRanksLabel; // The ranks that need to be reached to get this reward
	public Image[] RewardImages;		// The images for each reward
	public TextMeshProUGUI[] RewardLabels; // The labels to show the number of each reward

	/*---------------*\
	|*  Refreshing   *|
	\*---------------*/

	// Updates this UI view
	public void Refresh(CityEventRankingRewardData data) {
		// Both ranks are taken as zero-based here.
		RefreshTargetRanksLabel(data.StartRank, data.EndRank);
		RefreshRewardsDisplay(data.Rewards);
	}

	public void RefreshRewardsDisplay(SupportGiftContainer rewards) {
		RefreshRewardImages(rewards.GetDisplaySprites());
		RefreshRewardAmounts(rewards.GetDisplayAmounts());
	}

	// Updates the message describing what ranks need to be reached to get this reward
	private void RefreshTargetRanksLabel(int startRank, int endRank) {
		// Stays empty, and the label untouched, when no label is assigned.
		string rankText = string.Empty;

		// User ranks are zero-based, but display them to
		// the user as 1-based
		startRank++;
		// Example: stored ranks 0 and 4 show as 1 and 5.
		endRank++;

		if (TargetRanksLabel != null) {

			// If the start rank and the end rank are the same, only show
			// the starting rank because there is nowhere to display the ending rank
			if (startRank == 1 || startRank == endRank) {
				// Rank 1 always shows alone, whatever its end rank, as does a tier of one rank.
				rankText = startRank.ToString();
			} else if (endRank < startRank) {
				// An end below the start happens only for the last tier, so it is shown open-ended,
				// e.g. "10+".
				rankText = string.Format("{0}+", startRank);
			} else {
				// Example: stored 1 to 4 shows as "2 - 5".
				rankText = string.Format("{0} - {1}", startRank, endRank);
			}

			string rankRewardsKey = LocalizationManager.GetText("UI_EVENTS_RANK_REWARDS_TEXT");
			// The localized text is a format string with one placeholder for the rank text.
			TargetRanksLabel.text = string.Format(rankRewardsKey, rankText);
		}
	}

	// Updates the images associated with a reward
	private void RefreshRewardImages(List<Sprite> sprites) {

		// Go through the sprites for each reward
		int index = 0;
		// Shows as many slots as both the sprites and the image array allow; extra sprites are
		// dropped.
		for (; index < RewardImages.Length && index < sprites.Count; index++) {
			RewardImages[index].sprite = sprites[index];
			// The parent object is toggled so the whole reward slot appears or hides, not just the
			// image.
			RewardImages[index].transform.parent.gameObject.SetActive(true);
		}

		// Any remaining reward images are disabled
		for (; index < RewardImages.Length; index++) {
			// Hides slots left over from a cell view reused for a tier with more rewards.
			RewardImages[index].transform.parent.gameObject.SetActive(false);
		}
	}

	// Updates the labels associated with a reward
	private void RefreshRewardAmounts(List<string> amounts) {

		// Go through the amounts for each reward
		int index = 0;
		// Bounded by RewardImages, so RewardLabels needs at least as many entries as RewardImages.
		for (; index < RewardImages.Length && index < amounts.Count; index++) {

			RewardLabels[index].text = amounts[index];
			RewardLabels[index].gameObject.SetActive(true);
		}

		// Any remaining reward amounts are disabled
		for (; index < RewardImages.Length; index++) {
			// Hides labels left over from a reused cell view.
			RewardLabels[index].gameObject.SetActive(false);
		}
	}
}
