/*
 * Holds the player's league state in one lazily created shared instance. InitFromServerData fills
 * the league list, current league, end time and access rules after login, and RequestOwnGroupData
 * supplies group standings from a five-minute cache, from generated sample data in local debug
 * play, or by sending a web socket request. OwnGroupDataArrived stores group data, ranks players
 * by list order, copies promotion counts onto the current league and updates the league panel when
 * the game scene is open. Clear resets the fetched flag, so the next request skips the cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeagueManager
{
	private static LeagueManager instance;

	public League CurrentLeague;
	public int CurrentLeagueIndex;
	public DateTime LeagueEndTime;
	public GetLeagueResponseData CurrentLeagueGroup;
	public List<LeagueContainer> AllLeagues;
	public bool AreLeaguesLocked;
	public int MinLeaguePlayerLevel;

	private DateTime nextFetchLeagueTime;
	private const float waitBetweenFetch = 5 * 60; // 5 minutes

	public static LeagueManager Instance
	{
		get {
			if(instance == null)
			{
				instance = new LeagueManager();
			}
			return instance;
		}
	}
	public bool LeagueGroupDataFetched { get; private set; } = false;

	/// <summary>
	/// A lock overrides level; MinLeaguePlayerLevel is 0 until InitFromServerData sets it.
	/// </summary>
	public bool CanPlayerAccessLeagues()
	{
		if(AreLeaguesLocked)
		{
			return false;
		}
		if(PlayerProfile.CurrentPlayer.Level < MinLeaguePlayerLevel)
		{
			return false;
		}
		return true;
	}

	public void Clear()
	{
		CurrentLeague = null;
		CurrentLeagueIndex = 0;

		LeagueGroupDataFetched = false;
		if(CurrentLeagueGroup != null)
		{
			CurrentLeagueGroup = null;
		}
		if(AllLeagues != null)
		{
			AllLeagues.Clear();
		}
	}

	// called after player login - server data
	public void InitFromServerData(LeagueLoginData leaguesData)
	{
		if(leaguesData == null)
		{
			return;
		}

		LeagueEndTime = TimeManager.UnixTimeStampToDateTime(leaguesData.LeagueEndTimestamp);

		AllLeagues = leaguesData.AllLeagues;
		LeagueContainer currentLeagueContainer = null;
		if(AllLeagues != null)
		{
			// If no container has CurrentLeagueId, CurrentLeague is built from null and
			// CurrentLeagueIndex keeps its previous value.
			for (int i = 0; i < AllLeagues.Count; i++) 
			{
				if(AllLeagues[i].LeagueId == leaguesData.CurrentLeagueId)
				{
					currentLeagueContainer = AllLeagues[i];
					CurrentLeagueIndex = i;
					break;
				}
			}
		}

		CurrentLeague = new League(currentLeagueContainer);

		AreLeaguesLocked = leaguesData.AreLeaguesLocked;
		MinLeaguePlayerLevel = leaguesData.MinLeaguesLevel;
	}
		
	public void RequestOwnGroupData()
	{
		if(GalvoviaSettings.IsDebug && GameStateManager.LocalPlay && !LeagueGroupDataFetched)
		{
			CreateDummyData();
			OwnGroupDataArrived(CurrentLeagueGroup);
			return;
		}

		// Until the first arrival sets LeagueGroupDataFetched, every call goes to the server;
		// afterwards cached data is replayed for five minutes.
		if(LeagueGroupDataFetched && TimeManager.Now < nextFetchLeagueTime)
		{
			// return saved data
			OwnGroupDataArrived(CurrentLeagueGroup);
			return;
		}
		
		WebSocketCommunicator.Instance.RequestGetLeagueGroup();
		// The window starts when the request is sent, not when its answer arrives; no data is
		// handed out on this path.
		nextFetchLeagueTime = TimeManager.Now.AddSeconds(waitBetweenFetch);
	}

	public void OwnGroupDataArrived(GetLeagueResponseData leagueData)
	{
		LeagueGroupDataFetched = true;
		CurrentLeagueGroup = leagueData;

		// Ranks are zero-based list positions, so the caller's list order defines the standings.
		for (var i = 0; i < CurrentLeagueGroup.GroupPlayers.Count; i++) 
		{
			if(CurrentLeagueGroup != null)
			{
				CurrentLeagueGroup.GroupPlayers[i].Rank = i;
			}
		}

		// CurrentLeague must already be set, by InitFromServerData or the sample data.
		CurrentLeague.PromotedPlayers = leagueData.PromotedPlayers;
		CurrentLeague.RelegatedPlayers = leagueData.RelegatedPlayers;

		if(SceneController.IsCurrentSceneGame())
		{
			UIController.Instance.LeaguePanel.OwnLeagueGroupDataArrived(CurrentLeagueGroup.GroupPlayers);
		}
	}

	#region Dummy Data
	private void CreateDummyData()
	{
		if(!GalvoviaSettings.IsDebug || !GameStateManager.LocalPlay)
		{
			return;
		}

		GetLeagueResponseData dummyData = new GetLeagueResponseData();

		dummyData.GroupPlayers = new List<LeaderboardPlayerContainer>();
		for (int i = 0, c = 30; i < c; i++) 
		{
			LeaderboardPlayerContainer player = new LeaderboardPlayerContainer();
			player.Name = string.Format("Player {0}", i);
			player.Level = PlayerProfile.CurrentPlayer.Level;
			player.Rank = i;
			// Scores fall from 450 for player 0 to 15 for player 29; the own player at index 20
			// scores 150.
			player.Score = (c - i) * 15;

			if(i == 20)
			{
				player.IsOwnPlayer = true;
				player.PlayerId = PlayerProfile.CurrentPlayer.Id;
				player.Name = PlayerProfile.CurrentPlayer.Name;
			}
			
			dummyData.GroupPlayers.Add(player);
		}
		dummyData.RelegatedPlayers = 10;
		dummyData.PromotedPlayers = 5;

		CurrentLeagueGroup = dummyData;

		AllLeagues = new List<LeagueContainer>();

		int leaguesCount = 6;
		// Adds seven leagues with ids 6 down to 0; bonuses grow with the id, so league 6 gets
		// 0.09, 0.3 and 0.06.
		for (int i = leaguesCount; i >= 0; i--) 
		{
			LeagueContainer league = new LeagueContainer();
			league.Name = string.Format("League {0}", i);
			league.GroupStandingRewards = new List<GiftBoxType>() { GiftBoxType.Epic, GiftBoxType.Super, GiftBoxType.Super, GiftBoxType.Basic, GiftBoxType.Basic };
			league.PromotedPlayers = 2;
			league.RelegatedPlayers = 5;
			league.LeagueBonuses = new LeagueBonusesContainer(0.015f * i, 0.05f * i, 0.01f * i);

			league.LeagueId = i;

			AllLeagues.Add(league);

			if(i == 4)
			{
				CurrentLeague = new League(league);
				CurrentLeagueIndex = i;
			}
		}

		LeagueEndTime = TimeManager.Now.AddDays(1);
	}
	#endregion
}
