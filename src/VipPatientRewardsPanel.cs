/*
 * Shows a VIP patient's total score as a bar and lays reward icons along it. Start collects the
 * reward items under ListParent once. Refresh then uses one item per reward in order: it marks the
 * item received when the score reaches its threshold, places it horizontally by that threshold,
 * and hides any leftover items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VipPatientRewardsPanel : MonoBehaviour
{
	[SerializeField]
	private GameObject ListParent;
	private List<VipRewardDisplayItem> rewardItems;

	[SerializeField]
	private LoaderBarWithIcon ScoreProgressBar;

	private void Start()
	{
		VipRewardDisplayItem[] items = ListParent.GetComponentsInChildren<VipRewardDisplayItem>();
		this.rewardItems = new List<VipRewardDisplayItem>(items);
	}

	public void Refresh(PatientVipData vipData)
	{
		RefreshScore(vipData.GetTotalScore());
		RefreshVipRewards(vipData.ProgressiveRewards, vipData.GetTotalScore());
	}

	private void RefreshScore(float score)
	{
		if(ScoreProgressBar != null)
		{
			ScoreProgressBar.ChangeBarFill(score);
		}
	}

	private void RefreshVipRewards(PatientVipReward vipRewards, float score)
	{
		// Nothing is drawn before Start has collected the items or when there is no reward data.
		if(this.rewardItems == null || rewardItems.Count == 0 || vipRewards == null)
		{
			return;
		}

		int index = 0;
		for(int i = 0; i < vipRewards.Rewards.Count; ++i)
		{
			VipRewardDisplayItem item = rewardItems[index++];
			item.Init(vipRewards.Rewards[i].Reward); //init

			bool received = score >= vipRewards.Rewards[i].Score;
			item.RefreshReceived(received); // display

			// The last reward keeps its prefab position; every other reward is placed by its score
			// threshold.
			if(i < vipRewards.Rewards.Count - 1)
			{
				float xPos = this.GetItemXPosition(index, vipRewards.Rewards[i].Score);
				RectTransform itemRect = item.GetComponent<RectTransform>();
				Vector2 pos = new Vector2(xPos, itemRect.anchoredPosition.y);
				itemRect.anchoredPosition = pos;
			}

			item.gameObject.SetActive(true);
		}

		for(; index < rewardItems.Count; ++index)
		{
			VipRewardDisplayItem item = rewardItems[index];
			item.gameObject.SetActive(false);
		}
	}

	private float GetItemXPosition(int index, float score)
	{
		if(index < 0 || index >= rewardItems.Count)
		{
			return 0;
		}
		const float leftX = 0;
		float rightX = ListParent.GetComponent<RectTransform>().sizeDelta.x;
		// Thresholds act as fractions of the parent width, e.g. 0.4 on an 800-wide parent gives x
		// = 320. Lerp clamps values outside 0..1 to the ends. The index passed is already one past
		// the item's slot, so it only matters for this range check.
		return Mathf.Lerp(leftX, rightX, score);
	}
}
