/*
 * Fills one leaderboard cell for a player: name, score, one-based rank, a gift icon for standings
 * that earn a reward, a background that marks the local player, and a visit button for everyone
 * else. Refresh stores the player so that VisitButtonClicked can later request that player's city
 * by id and name. The visit label is localized once, in Start.
 */
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaguePlayerListItem : EnhancedScrollerCellView
{
	[SerializeField] private TextMeshProUGUI PlayerName;
	[SerializeField] private TextMeshProUGUI PlayerReputation;

	[SerializeField] private TextMeshProUGUI PlayerRank;
	[SerializeField] private Image LeagueStandingRewardImage;

	[SerializeField] private Image OtherPlayerBg;
	[SerializeField] private Image OwnPlayerBg;

	[SerializeField] private GameObject VisitButton;
	[SerializeField] private TextMeshProUGUI VisitButtonLabel;

	/// <summary>
	/// Holds the last player passed to Refresh. It stays null until then, so a click before any
	/// refresh is ignored.
	/// </summary>
	private LeaderboardPlayerContainer player;


	private void Start()
	{
		RefreshLocalizedLabels();
	}

	private void RefreshLocalizedLabels()
	{
		if (VisitButtonLabel != null)
		{
			string visitButtonText = LocalizationManager.GetText("UI_CITY_VISIT_TEXT");
			VisitButtonLabel.text = visitButtonText;
		}
	}

	public void Refresh(LeaderboardPlayerContainer player, int listIndex)
	{
		if (player == null) return;
		this.player = player;
		
		RefreshPlayerDetails(player);
		RefreshBg(player);
		RefreshLeagueStanding(listIndex);
		
		if (VisitButton != null)
		{
			// The visit button is shown only on rows for other players, never on the local
			// player's own row.
			VisitButton.SetActive(!player.IsOwnPlayer);
		}
	}
	
	
	private void RefreshPlayerDetails(LeaderboardPlayerContainer player)
	{
		if (player == null) return;
		
		if (PlayerReputation != null)
		{
			PlayerReputation.text = player.Score.ToString();
		}

		if (PlayerName != null)
		{
			PlayerName.text = player.Name;
		}
	}

	private void RefreshBg(LeaderboardPlayerContainer player)
	{
		if (player == null) return;

		if (OwnPlayerBg != null)
		{
			OwnPlayerBg.gameObject.SetActive(player.IsOwnPlayer);
		}

		if (OtherPlayerBg != null)
		{
			OtherPlayerBg.gameObject.SetActive(!player.IsOwnPlayer);
		}
	}

	private void RefreshLeagueStanding(int leagueStanding)
	{
	    if (PlayerRank != null)
	    {
	        // The index is zero-based, so the first row (index 0) shows rank 1.
	        PlayerRank.text = (leagueStanding + 1).ToString();
	    }
	    
	    // The reward is looked up in the current league using the zero-based index.
	    // GiftBoxType.NONE hides the icon, which is why the sprite is only assigned when a gift
	    // exists.
	    if (LeagueStandingRewardImage != null)
	    {
	        GiftBoxType rewardGift = LeagueManager.Instance.CurrentLeague.GetGiftRewardForStanding(leagueStanding);
	        LeagueStandingRewardImage.gameObject.SetActive(rewardGift != GiftBoxType.NONE);

	        if (rewardGift != GiftBoxType.NONE)
	        {
	            LeagueStandingRewardImage.sprite = GiftManager.GetGiftBoxSprite(rewardGift);
	        }
	    }
	}

	public void VisitButtonClicked()
	{
		if (player == null) return;

		NeighbourRequestManager.Instance.RequestFetchNeighbour(player.PlayerId, null, player.Name);
	}
}
