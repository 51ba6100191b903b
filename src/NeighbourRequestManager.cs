/*
 * Lazily created singleton that brokers social requests: the city neighbour list, visits to a
 * neighbour's hospital and the global leaderboard. Request methods send through
 * WebSocketCommunicator; the Arrived and failure methods take the replies, store them and hand
 * them to UIController only while the game scene is current. The public dataRequested flag is
 * shared by these flows, so one pending request makes neighbour, leaderboard and return requests
 * do nothing until an Arrived or failure method resets it. Clear drops the singleton, and the next
 * Instance call starts with empty caches.
 */
using System;
using System.Collections.Generic;

public class NeighbourRequestManager
{    
    private static NeighbourRequestManager instance;    
    public static NeighbourRequestManager Instance {
        get {
            if ( instance == null ) {
                instance = new NeighbourRequestManager ();
            }
            return instance;
        }
    }
        
    
   //cityvisit
    private bool cityDataFetched;
    public bool dataRequested;
    private List<PlayerContainer> cityNeighbours;
    /// <summary>
    /// Hospital cache keyed by player id; written only when NeighbourDataArrived receives a
    /// playerId, and kept until Clear replaces the instance.
    /// </summary>
    private Dictionary<string, HospitalContainer> neighbourHospitals;
    public List<PlayerContainer> CityNeighbours
    {
        get {
            return cityNeighbours;
        }
    }
    //leaderboard
    public GetLeaderboardResponseData LeaderboardData;
    private bool leaderboardFetched;
    
    //misc    
    public bool ReturningFromNeighbour;
    public string RequestedPlayerName;
    private DateTime nextFetchLeaderboardTime;
    /// <summary>
    /// Leaderboard throttle in seconds: 300 means a fetched leaderboard is reused for five minutes
    /// after its request was sent.
    /// </summary>
    private const float waitBetweenFetch = 300.0f;
    public NeighbourRequestManager    (    )    {
        cityDataFetched = false;
        leaderboardFetched = false;
        dataRequested = false;
        neighbourHospitals = new Dictionary<string, HospitalContainer>();
    } 

    /// <summary>
    /// Dropping the instance discards the cached city list, leaderboard and neighbour hospitals.
    /// </summary>
    public static void Clear ()
    {
        instance = null;
    }

    public void RequestReturnToHospital ()
    {
        // Ignored while any request is pending; otherwise it sets the pending flag, asks for a new
        // login and sets ReturningFromNeighbour, which nothing in this class resets.
        if( !dataRequested ) {
            dataRequested = true;
            WebSocketCommunicator.Instance.RequestLogin(false);
            ReturningFromNeighbour = true;
        }
    }
    
    public void RequestFetchNeighbour (string playerId, string facebookId, string playerName)
    {
        // At least one id is needed; with both null the call does nothing.
        if(playerId == null && facebookId == null)
            return;
        if (dataRequested) {
            return;
        }        
        // The game is autosaved before any lookup or request for the neighbour.
        GameLoopController.Instance.AutoSaveGame(true, true);
        // A null name is stored as an empty string.
        RequestedPlayerName = playerName == null ? string.Empty : playerName;

        List<string> cacheIds = new List<string>{playerId, facebookId};
        foreach (string cacheId in cacheIds)
        {
            HospitalContainer cachedNeighbour = GetCachedNeighbour(playerId);
            if(cachedNeighbour != null)
            {
                // A cache hit goes straight to NeighbourDataArrived without a playerId, so it is
                // not written again and no server request is made.
                NeighbourDataArrived(cachedNeighbour);
                return;
            }
        }
        // Set before sending so repeat calls return early until a reply or failure clears it.
        dataRequested = true;
        WebSocketCommunicator.Instance.RequestNeighbourData(playerId, facebookId);
    }
    
    public void RequestCityData ()
    {
        // Once one reply has arrived the stored list is replayed; unlike the other requests this
        // one does not check dataRequested before sending.
        if (cityDataFetched) {
            NotifyCityUINeighboursArrived();
        } else {
            dataRequested = true;
            WebSocketCommunicator.Instance.RequestCityData();
        }
    }
    
    public void CityDataArrived (List<PlayerContainer> neighbours)
    {         
        // Stored as given, null included; from now on RequestCityData answers from it without
        // asking the server.
        cityNeighbours = neighbours;
        cityDataFetched = true;
        dataRequested = false;
        NotifyCityUINeighboursArrived();
    }
    
    private void NotifyCityUINeighboursArrived ()
    {
        if (SceneController.IsCurrentSceneGame()) {
            UIController.Instance.CityUIController.CityDataArrived (cityNeighbours);
        }
    }
    
    public void NeighbourDataArrived (HospitalContainer container, string playerId = null)
    {
        // Cleared before the null check, so a null hospital still unblocks later requests while
        // showing nothing.
        dataRequested = false;
        if( container == null )
        {
            return;
        }

        if (playerId != null)
        {
            // Only replies that name a player id are cached, keyed by that id.
            CacheNeighbour(playerId, container);
        }
        if(SceneController.IsCurrentSceneGame ())
        {
            UIController.Instance.CityUIController.NeighbourDataArrived (container);
        }
    }
    
    public void FetchingNeighbourFailed ()
    {
        // Unblocks requests and shows the localized visiting error text.
        dataRequested = false;
        string content = LocalizationManager.GetText ("INFOMESSAGES_ERROR_VISITING_TEXT");
        UIController.Instance.ShowInfoMessage(content);
    }
    
    
    /* LEADERBOARD */

    public void RequestLeaderboard ()
    {
        // Replays stored data only after a reply has arrived and while the throttle window is
        // open.
        if( leaderboardFetched && TimeManager.Now < nextFetchLeaderboardTime ) {            
            NotifyLeaderboardUIDataArrived();
        }
        else if(GameStateManager.LocalPlay && GalvoviaSettings.IsDebug)
        {   
            // Local debug play builds fake data at once, with no request and no change to the
            // pending flag.
            LeaderboardDataArried(CreateDummyData());
        }
        else {
            if( dataRequested ) {
                return;
            }
            dataRequested = true;     
            WebSocketCommunicator.Instance.RequestGetLeaderboard();
            // The window starts when the request is sent, not when data arrives: sent at time T,
            // calls up to T plus 300 seconds replay LeaderboardData once it is stored.
            nextFetchLeaderboardTime = TimeManager.Now.AddSeconds(waitBetweenFetch);
        }
    }
    
    public void LeaderboardDataArried (GetLeaderboardResponseData data)
    {
        LeaderboardData = data;
        dataRequested = false;
        leaderboardFetched = true;
        NotifyLeaderboardUIDataArrived();
    }
    
    private void NotifyLeaderboardUIDataArrived ()
    {
        if (SceneController.IsCurrentSceneGame()) {
            UIController.Instance.LeaguePanel.GlobalLeaderboardDataArrived(LeaderboardData);
        }
    }

    private HospitalContainer GetCachedNeighbour(string playerId)
    {
        // Guards the lookup, since Dictionary throws on a null key.
        if( playerId == null )
        {
            return null;
        }

        if(neighbourHospitals != null && neighbourHospitals.ContainsKey(playerId) )
        {
            return neighbourHospitals[playerId];
        }
        return null;
    }

    private void CacheNeighbour(string playerId, HospitalContainer container)
    {
        if(neighbourHospitals != null && playerId != null)
        {
            // A later reply for the same id overwrites the earlier entry.
            neighbourHospitals[playerId] = container;
        }
    }

   
    /// <summary>
    /// Builds 30 entries ranked 0 to 29 with score (30 - i) * 15, so entry 0 scores 450 and entry
    /// 29 scores 15. Entry 20 takes the current player's id and name and scores (30 - 20) * 15 =
    /// 150, and PlayerRank is set to the same 20.
    /// </summary>
    private static GetLeaderboardResponseData CreateDummyData()
    {
        GetLeaderboardResponseData data = new GetLeaderboardResponseData();    
        int playersCount = 30;
        data.LeaderboardPlayers = new List<LeaderboardPlayerContainer>();
        for (int i = 0; i < playersCount; i++) 
        {
            LeaderboardPlayerContainer playerContainer = new LeaderboardPlayerContainer();
            playerContainer.Name = string.Format ("Player {0}", i);
            playerContainer.Level = PlayerProfile.CurrentPlayer.Level;
            playerContainer.Rank = i;
            playerContainer.Score = (playersCount - i) * 15;
            if(i == 20)
            {
                playerContainer.IsOwnPlayer = true;
                playerContainer.PlayerId = PlayerProfile.CurrentPlayer.Id;
                playerContainer.Name = PlayerProfile.CurrentPlayer.Name;
            }
            data.LeaderboardPlayers.Add(playerContainer);
        }
        data.PlayerRank = 20;
        return data;
    }
    
}
