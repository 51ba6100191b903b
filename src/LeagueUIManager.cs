/*
 * Drives the leagues window: it localizes static labels, shows one of the content panels, and
 * keeps a countdown to the end of the league. Opening the own league group or the global
 * leaderboard takes two steps. ShowLeagueGroup and ShowGlobalLeaderboard only send requests; the
 * matching DataArrived methods then fill the list, select the panel and show the window. Callers
 * use fixed panel indices (0 league group, 1 all leagues, 2 global leaderboard, 3 Facebook
 * friends), so ContentPanels must be ordered to match.
 */
using System.Collections.Generic;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeagueUIManager : MonoBehaviour
{
	[SerializeField] private AllLeaguesListController AllLeaguesList;
	[SerializeField] private LeagueGroupListController LeagueGroupList;
	[SerializeField] private GlobalLeaderboardList GlobalLeaderboardListController;
	[SerializeField] private FacebookFriendList FacebookListController;

	[SerializeField] private Image CurrentLeagueSprite;
	[SerializeField] private TextMeshProUGUI CurrentLeagueName;

	[SerializeField] private TextMeshProUGUI RankColumnTitle;
	/// <summary>
	/// Several labels can share one heading. Every non-null entry receives the same localized text.
	/// </summary>
	[SerializeField] private TextMeshProUGUI[] PlayerNameColumnTitle;
	[SerializeField] private TextMeshProUGUI[] PlayerReputationTitle;
	[SerializeField] private TextMeshProUGUI LeagueEndTimer;

	[SerializeField] private TextMeshProUGUI DivisionsButtonText;
	[SerializeField] private TextMeshProUGUI DivisionsInfoText;
	
	[SerializeField] private GameObject LoginToFbPanel;
	[SerializeField] private GameObject[] ContentPanels;
	[SerializeField] private GameObject[] LeagueControlButtons;

	[SerializeField] private TextMeshProUGUI FriendListTabLabel;
	[SerializeField] private TextMeshProUGUI GlobalLeaderboardTabLabel;
	[SerializeField] private TextMeshProUGUI MyLeagueTabLabel;
	[SerializeField] private TextMeshProUGUI ConnectToFbButtonLabel;
	[SerializeField] private TextMeshProUGUI ConnectToFbInfoLabel;
	[SerializeField] private TextMeshProUGUI ConnectedToFbText;
	[SerializeField] private GameObject ConnectedToFbPanel;

	
	public void Start()
	{
		RefreshLocalizedLabels();
	}


	private void RefreshLocalizedLabels()
	{
		if (RankColumnTitle != null)
		{
			string rankString = LocalizationManager.GetText("UI_LEAGUES_RANK_TITLE_TEXT");
			RankColumnTitle.text = rankString;
		}
		
		if (PlayerNameColumnTitle != null)
		{
			string playerNameColumnTitleText = LocalizationManager.GetText("UI_LEAGUES_PLAYER_NAME_TITLE_TEXT");
			for (int i = 0; i < PlayerNameColumnTitle.Length; i++)
			{
				if (PlayerNameColumnTitle[i] != null)
				{
					PlayerNameColumnTitle[i].text = playerNameColumnTitleText;
				}
			}
		}
		
		if (PlayerReputationTitle != null)
		{
			string playerReputationTitle = LocalizationManager.GetText("UI_PLAYERREP_REPUTATION_HEADLINE");
			for (int i = 0; i < PlayerReputationTitle.Length; i++)
			{
				if (PlayerReputationTitle[i] != null)
				{
					PlayerReputationTitle[i].text = playerReputationTitle;
				}
			}
		}
		
		if (DivisionsButtonText != null)
		{
			string divisionsTitle = LocalizationManager.GetText("UI_LEAGUES_DIVISIONS_TITLE_TEXT");
			DivisionsButtonText.text = divisionsTitle;
		}
		
		if (DivisionsInfoText != null)
		{
			string divisionInfo = LocalizationManager.GetText("UI_LEAGUES_PROMOTION_INFO_TEXT");
			DivisionsInfoText.text = divisionInfo;
		}
		
		if (FriendListTabLabel != null)
		{
			string friendListTabText = LocalizationManager.GetText("UI_CITY_FB_FRIENDS_TEXT");
			FriendListTabLabel.text = friendListTabText;
		}
		
		if (GlobalLeaderboardTabLabel != null)
		{
			string globalLeaderboardTabText = LocalizationManager.GetText("UI_CITY_GLOBAL_LEADERBOARD_TAB_TEXT");
			GlobalLeaderboardTabLabel.text = globalLeaderboardTabText;
		}
		
		if (MyLeagueTabLabel != null)
		{
			string myLeagueTabText = LocalizationManager.GetText("UI_LEAGUES_MY_LEAGUE_TEXT");
			MyLeagueTabLabel.text = myLeagueTabText;
		}
		
		if (ConnectToFbButtonLabel != null)
		{
			string conntectToFbButtonText = LocalizationManager.GetText("UI_LEAGUES_CONNECT_TO_FB_BUTTON_LABEL");
			ConnectToFbButtonLabel.text = conntectToFbButtonText;
		}
		
		if (ConnectToFbInfoLabel != null)
		{
			string ConnectInfoText = LocalizationManager.GetText("UI_LEAGUES_CONNECT_TO_FB_INFO_TEXT");
			ConnectToFbInfoLabel.text = ConnectInfoText;
		}
		
		if (ConnectedToFbText != null)
		{
			string connectedToFbText = LocalizationManager.GetText("SETTINGS_UI_FB_CONNECTED_TEXT");
			ConnectedToFbText.text = connectedToFbText;
		}
	}

	public void RefreshLeagueButtons()
	{
		// All control buttons are shown or hidden together, depending on league access. Null slots
		// are skipped.
		bool canPlayerAccessLeagues = LeagueManager.Instance.CanPlayerAccessLeagues();
		for (int i = 0; i < LeagueControlButtons.Length; i++)
		{
			GameObject button = LeagueControlButtons[i];
			if (button != null)
			{
				button.SetActive(canPlayerAccessLeagues);
			}
		}
	}
	
	private void RefreshCurrentLeagueDisplay()
	{
		if (CurrentLeagueName != null)
		{
			string leagueName = LeagueManager.Instance.CurrentLeague.Name;
			CurrentLeagueName.text = leagueName;
		}

		if (CurrentLeagueSprite != null)
		{
			// The medal is chosen by the current league's index, the same lookup that league list
			// cells perform with their list position.
			Sprite medal = ResourcesManager.Instance.GetLeagueMedal(LeagueManager.Instance.CurrentLeagueIndex);
			CurrentLeagueSprite.sprite = medal;
		}
	}

	/// <summary>
	/// Runs every physics step, so the countdown text is rebuilt many times per second, not only
	/// when the displayed seconds change.
	/// </summary>
	public void FixedUpdate()
	{
		RefreshLeagueTimer();
	}


	private void RefreshLeagueTimer()
	{
		if (LeagueEndTimer == null) return;
		
		double remainingSeconds = TimeManager.GetSecondsUntil(LeagueManager.Instance.LeagueEndTime);
		// The localized text is used as a format string, and the remaining-time string is passed
		// in as its first argument.
		string remainingTimeString = StringUtil.GetTimeString((float)remainingSeconds, true);
		string remainingTimeText = LocalizationManager.GetText("UI_LEAGUES_REMAINING_TIME_TEXT");
		LeagueEndTimer.text = string.Format(remainingTimeText, remainingTimeString);
	}

	
	
	public void ShowLeagueGroup()
	{
		LeagueManager.Instance.RequestOwnGroupData();
	}

	/// <summary>
	/// Fills the group list and refreshes the current league name and medal before selecting panel
	/// 0 and showing the window, so the content is already current when it appears.
	/// </summary>
	public void OwnLeagueGroupDataArrived(List<LeaderboardPlayerContainer> leagueGroup)
	{
		if (LeagueGroupList != null)
		{
			LeagueGroupList.RefreshData(leagueGroup);
		}
		
		RefreshCurrentLeagueDisplay();
		SwitchDisplay(0);
		ToggleVisibility(true);
	}

	public void ShowGlobalLeaderboard()
	{
		NeighbourRequestManager.Instance.RequestLeaderboard();
	}

	/// <summary>
	/// Passes the response to the leaderboard list, then selects panel 2 and shows the window.
	/// </summary>
	public void GlobalLeaderboardDataArrived(GetLeaderboardResponseData leaderboardData)
	{
		if (GlobalLeaderboardListController != null)
		{
			GlobalLeaderboardListController.LeaderboardDataArrived(leaderboardData);
		}
		
		SwitchDisplay(2);
		ToggleVisibility(true);
	}

	/// <summary>
	/// Only rebuilds the friend list. It changes neither the selected panel nor the window's
	/// visibility.
	/// </summary>
	public void ServerFacebookDataArrived()
	{
		if (FacebookListController != null)
		{
			FacebookListController.RefreshFriendList();
		}
	}
	
	/// <summary>
	/// Panel 3 is shown even when the player is logged out. The friend list is refreshed only when
	/// a Facebook login is active.
	/// </summary>
	public void ShowFacebookList()
	{
		SwitchDisplay(3);
		ToggleVisibility(true);
		
		if (!FacebookManager.IsFacebookLoggedIn()) return;
		
		FacebookListController.Refresh();
	}

	/// <summary>
	/// Hides the leagues window before opening the Facebook login info dialog.
	/// </summary>
	public void LoginToFbButtonClicked()
	{
		ToggleVisibility(false);
		GenericAdvisorDialog.Instance.ShowFacebookLoginInfoDialog();
	}

	/// <summary>
	/// Switches to panel 1 without calling ToggleVisibility, so it only changes panels inside a
	/// window that is already open.
	/// </summary>
	public void ShowAllLeagues()
	{
		SwitchDisplay(1);
		
		if (AllLeaguesList != null)
		{
			AllLeaguesList.RefreshList(LeagueManager.Instance.AllLeagues);
		}
	}

	private void SwitchDisplay(int targetPanel)
	{
		// Out-of-range indices are clamped to the nearest panel; with three panels, a request for
		// 3 activates index 2. With no panels, the loop below does nothing.
		targetPanel = Mathf.Clamp(targetPanel, 0, ContentPanels.Length - 1);

		for (int i = 0; i < ContentPanels.Length; i++)
		{
			if (ContentPanels[i] != null)
			{
				// Afterwards the target is the only active panel; every other non-null panel is
				// turned off.
				ContentPanels[i].SetActive(i == targetPanel);
			}
		}
	}


	public void ToggleVisibility(bool flag)
	{
		// Looks up the UIElement on this object on every call and lets UIUtil show or hide it.
		UIElement uiElement = GetComponent<UIElement>();
		UIUtil.ShowHideUiElement(uiElement, flag, false);
	}

	/// <summary>
	/// Exactly one of the login prompt and the connected notice is visible, chosen by the current
	/// Facebook login state.
	/// </summary>
	public void OnShow()
	{
		bool facebookIsLoggedIn = FacebookManager.IsFacebookLoggedIn();
		if (LoginToFbPanel != null)
		{
			LoginToFbPanel.gameObject.SetActive(!facebookIsLoggedIn);
		}
		
		if (ConnectedToFbPanel != null)
		{
			ConnectedToFbPanel.gameObject.SetActive(facebookIsLoggedIn);
		}
	}

	public void OnHide()
	{
		
	}
}
