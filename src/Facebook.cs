/*
 * Wraps the Facebook Unity SDK in static state. Login requests public_profile and, on success,
 * links the account on the game server and loads the player's own id and first name into
 * CurrentPlayerFbData. GetFacebookFriends fills the shared friends list, starting with the
 * player's entry, and sends the ids to the server leaderboard request.
 * HandleServerFacebookLeaderboard writes the returned scores and names back, sorts the list and
 * notifies the league panel. The list and FriendsFetched act as a cache that ClearCache and
 * LogoutFacebook reset. Other helpers fetch pictures, send invites and log purchases.
 */
using System;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

public class FacebookManager
{
    /// <summary>
    /// Shared friend cache filled by HandleGetFriendsResult and read by score updates, lookups and
    /// sorting; it is null until InitCache or ClearCache creates it.
    /// </summary>
    private static List<FacebookFriendData> friends;
    public static List<FacebookFriendData> Friends { get { return friends; } }
    /// <summary>
    /// Set only from a successful /me graph response. It is the first element added to friends on
    /// each friends fetch, and GetFriendWithId matches it before the list.
    /// </summary>
    public static FacebookFriendData CurrentPlayerFbData = null;

    /// <summary>
    /// Once true, GetFacebookFriends skips the graph request and invokes its callback at once,
    /// until ClearCache resets the flag.
    /// </summary>
    static bool FriendsFetched = false;

    #region FB Init (not working in Editor)

    /// <summary>
    /// Runs after FB.Init succeeds, or directly when the SDK is already initialized. It activates
    /// the app only on device builds and makes sure the friend cache exists.
    /// </summary>
    static void OnInitComplete()
    {
        FB.Mobile.FetchDeferredAppLinkData((result) => OnFetchAppLinkData(result));
        String txt = string.Format("Facebook init complete. Is initialized: {0}, Is logged in: {1}. Facebook ID: {2}", IsInitialized(), IsFacebookLoggedIn(), GetFacebookId());

        if (!Application.isEditor)
        {
            FB.ActivateApp();
        }

        InitCache();
    }

    /// <summary>
    /// Creates the list only when it is missing, so a repeated init keeps friends that were already
    /// fetched.
    /// </summary>
    private static void InitCache()
    {
        if (friends == null)
            friends = new List<FacebookFriendData>();
    }

    public static void ClearCache()
    {
        // Replaces the list rather than nulling it, so later Add calls and Count reads still have
        // a list to work on.
        friends = new List<FacebookFriendData>();
        // Resetting the flag makes the next GetFacebookFriends call query Facebook again.
        FriendsFetched = false;
    }

    static void OnFetchAppLinkData(IAppLinkResult result)
    {

    }

    /// <summary>
    /// Delegates are created lazily on first use and kept in these fields, so repeated SDK calls
    /// reuse the same instance.
    /// </summary>
    static InitDelegate faceBookInitDelegate = null;

    static FacebookDelegate<IAppLinkResult> faceBookFetchDataDelegate = null;
    static FacebookDelegate<ILoginResult> faceBookLoginResultDelegate = null;
    static Action<string, string> faceBookGetPlayerInfoResultDelegate = null;
    static FacebookDelegate<IAppRequestResult> faceBookPublishInviteResultDelegate = null;

    static Comparison<FacebookFriendData> facebookFriendSorter = null;

    /// <summary>
    /// A second call after initialization skips FB.Init and reruns the completion steps directly.
    /// </summary>
    public static void InitFacebook()
    {
        if (IsInitialized())
        {
            OnInitComplete();
        }
        else
        {
            if (faceBookInitDelegate == null)
            {
                faceBookInitDelegate = new InitDelegate(OnInitComplete);
            }
            FB.Init(faceBookInitDelegate);
        }
    }

    #endregion FB Init

    #region FB Login

    public static void LoginToFacebook()
    {

        // Returns early when a session already exists, so HandleLoginResult only runs for a new
        // login.
        if (IsFacebookLoggedIn())
            return;

        List<string> permissions = new List<string>();
        permissions.Add("public_profile");

        if (faceBookLoginResultDelegate == null)
        {
            faceBookLoginResultDelegate = new FacebookDelegate<ILoginResult>(HandleLoginResult);
        }
        FB.LogInWithReadPermissions(permissions, faceBookLoginResultDelegate);
    }

    /// <summary>
    /// Asynchronous: CurrentPlayerFbData is replaced with a new entry marked as the current player
    /// only when the /me request succeeds.
    /// </summary>
    static void FetchCurrentPlayerFbData()
    {
        GetCurrentPlayerInfo((id, name) => {
            CurrentPlayerFbData = new FacebookFriendData(name, id);
            CurrentPlayerFbData.IsCurrentPlayer = true;
        });
    }

    /// <summary>
    /// Refreshes the player's own data after loading, but only when a Facebook session already
    /// exists.
    /// </summary>
    public static void GameLoadingCompleted()
    {
        if (!IsFacebookLoggedIn())
            return;

        FetchCurrentPlayerFbData();
    }

    /// <summary>
    /// Requests the id, first name and a 120x120 picture field. The callback receives (id,
    /// firstName) in that order and is not called when the request fails.
    /// </summary>
    public static void GetCurrentPlayerInfo(Action<string, string> callback)
    {
        String query = "/me?fields=id,first_name,picture.width(120).height(120)";
        FB.API(query, HttpMethod.GET, (result) => GetPlayerInfoResultHandler(result, callback));
    }

    static void GetPlayerInfoResultHandler(IGraphResult result, Action<string, string> callback)
    {
        // On error the callback is skipped entirely, so callers get no notice of the failure
        // beyond the log.
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }

        string firstName;
        Utilities.TryGetValue(result.ResultDictionary, "first_name", out firstName);
        string id;
        Utilities.TryGetValue(result.ResultDictionary, "id", out id);
        callback.Invoke(id, firstName);
    }

    #endregion FB Login

    #region GetFriends

    /// <summary>
    /// Order inside the response lambda matters. The list is filled first, then the caller's
    /// callback runs, then friend ids go out for leaderboard scores. Only then is FriendsFetched
    /// set, whether or not the response carried an error.
    /// </summary>
    public static void GetFacebookFriends(Action callback)
    {
        bool isEditor = Application.isEditor;

        if (!IsFacebookLoggedIn())
            return;

        if (FriendsFetched)
        {
            if (callback != null)
                callback.Invoke();
            return;
        }

        // Requests one page of at most 100 friends; no further pages are requested.
        String query = "/me/friends?fields=id,first_name&limit=100";
        FB.API(query, HttpMethod.GET, (result) => {

            HandleGetFriendsResult(result);
            if (callback != null)
            {
                callback();
            }

            GetFacebookFriendScores();
            FriendsFetched = true;
        });
    }

    /// <summary>
    /// Asks for a 128x128 picture; user 42 gives "/42/picture?g&amp;width=128&amp;height=128". The
    /// callback fires only when the response has no error and carries a texture.
    /// </summary>
    public static void GetFacebookProfilePicture(string userId, Action<Texture> callback)
    {
        FB.API(GraphUtil.GetPictureQuery(userId, 128, 128), HttpMethod.GET, (result) =>
        {
            if (result.Error != null)
            {
                Debug.LogError(result.Error + ": for FB user " + userId);
                return;
            }
            if (result.Texture == null)
            {
                Debug.Log("LoadFriendImg: No Texture returned");
                return;
            }
            callback.Invoke(result.Texture);
        });
    }

    #endregion GetFriends

    #region Logout

    /// <summary>
    /// Does nothing without a session. Otherwise it logs out and empties the friend cache, so the
    /// next login fetches friends anew.
    /// </summary>
    public static void LogoutFacebook()
    {
        if (!IsFacebookLoggedIn())
            return;

        FB.LogOut();
        ClearCache();
    }

    #endregion Logout

    #region Invites

    /// <summary>
    /// Requires a session. It opens the SDK app request dialog with the cached HandleInvitesResult
    /// delegate, which reports the outcome to the player.
    /// </summary>
    public static void SendFacebookInvites()
    {
        if (!IsFacebookLoggedIn())
            return;

        string caption = "Join me in dream hospital";
        int? maxRecipients = 0;
        string message = "Message title";
        string data = "Message data";
        if (faceBookPublishInviteResultDelegate == null)
        {
            faceBookPublishInviteResultDelegate = new FacebookDelegate<IAppRequestResult>(HandleInvitesResult);
        }
        FB.AppRequest(caption, null, null, null, maxRecipients, message, data, faceBookPublishInviteResultDelegate);
    }

    #endregion Invites

    #region Get and Publish Scores

    public static void GetFacebookFriendScores()
    {

        // The id array has the same length as Friends, and a null entry leaves a null slot at its
        // index, so positions line up with the list.
        string[] facebookIds = new string[Friends.Count];
        for (int i = 0; i < Friends.Count; i++)
        {
            if (Friends[i] == null)
                continue;

            facebookIds[i] = Friends[i].FacebookId;
        }

        WebSocketCommunicator.Instance.RequestGetFacebookLeaderboard(facebookIds);
    }



    #endregion Get and Publish Scores

    #region Helpers

    /// <summary>
    /// In the editor, a logged-in session maps to a device-based id instead of the SDK token. On a
    /// device the id comes from the current access token. A missing session or token yields null.
    /// </summary>
    public static string GetFacebookId()
    {
        if (Application.isEditor)
        {
            if (IsFacebookLoggedIn())
                return GetEditorFacebookId();
            else
                return null;
        }

        if (IsFacebookLoggedIn())
        {
            if (AccessToken.CurrentAccessToken == null)
            {
                return null;
            }
            string token = AccessToken.CurrentAccessToken.UserId;
            return token;
        }
        else
        {
            return null;
        }
    }

    static string GetEditorFacebookId()
    {
        // A device id of "abc" gives "fb_abc".
        return "fb_" + ServerSettings.GetDeviceId();
    }

    public static bool IsInitialized()
    {
        return FB.IsInitialized;
    }

    public static bool IsFacebookLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    #endregion Helpers

    #region Handlers

    /// <summary>
    /// Branch order decides the message: an error wins over cancellation, a non-empty raw result
    /// counts as success, and anything else is shown as a linking error. Only success links the
    /// account on the server, which is skipped in local play, and fetches the player's own data.
    /// </summary>
    protected static void HandleLoginResult(IResult result)
    {
        if (result == null)
            return;

        if (!string.IsNullOrEmpty(result.Error))
        {
            if (UIController.Instance != null)
                UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("INFOMESSAGES_ERROR_LINKING_TEXT"));
        }
        else if (result.Cancelled)
        {
            if (UIController.Instance != null)
                UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("INFOMESSAGES_LINKING_CANCELLED_TEXT"));
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            if (UIController.Instance != null)
                UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("INFOMESSAGES_LINKEDTOFB_TEXT"));

            if (!GameStateManager.LocalPlay)
            {
                if (WebSocketCommunicator.Instance != null)
                    WebSocketCommunicator.Instance.RequestLinkFacebook();
            }

            FetchCurrentPlayerFbData();
        }
        else
        {
            if (UIController.Instance != null)
                UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("INFOMESSAGES_ERROR_LINKING_TEXT"));
        }
    }

    /// <summary>
    /// Uses the same branch order as login but only shows a message; the raw result is logged for
    /// every non-null result.
    /// </summary>
    protected static void HandleInvitesResult(IResult result)
    {
        if (result == null)
            return;

        if (!string.IsNullOrEmpty(result.Error))
        {
            UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("INFOMESSAGES_ERROR_INVITINGFRIENDS_TEXT"));
        }
        else if (result.Cancelled)
        {
            UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("INFOMESSAGES_INVITE_CANCELLED_TEXT"));
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            UIController.Instance.ShowInfoMessage(LocalizationManager.GetText("INFOMESSAGES_INVITES_SENT_TEXT"));
        }
        Debug.Log(result.RawResult);

    }

    private static void HandleGetFriendsResult(IGraphResult result)
    {
        if (result == null)
            return;

        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }

        // Appends to the existing list, starting with the current player's entry as it is at this
        // moment. That entry can be null if the /me request has not returned yet.
        friends.Add(CurrentPlayerFbData);

        //parse all the friends and add them to the friends list
        object resultList;

        if (result.ResultDictionary.TryGetValue("data", out resultList))
        {
            // The SDK's parsed JSON gives arrays as List<object> and objects as Dictionary<string,
            // object>, which these casts rely on.
            List<object> dataList = (List<object>)resultList;

            for (int i = 0; i < dataList.Count; i++)
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)dataList[i];

                string firstName = string.Empty;
                string id = string.Empty;
                Utilities.TryGetValue(dict, "first_name", out firstName);
                Utilities.TryGetValue(dict, "id", out id);

                FacebookFriendData friend = new FacebookFriendData(firstName, id);

                friends.Add(friend);
            }
        }
    }

    /// <summary>
    /// Errors go to the crash reporter rather than the debug log; success only logs the raw
    /// response.
    /// </summary>
    public static void HandlePublishScoreResult(IGraphResult result)
    {
        if (result == null)
            return;

        if (result.Error != null)
        {
            CrashManager.LogException("PublishFbScore", result.Error);
            return;
        }

        Debug.Log(result.RawResult);
    }

    /// <summary>
    /// Each item under "data" is read as a score plus a nested user object. Its id is matched
    /// against the cache, and the matching entry's name is overwritten with an empty string.
    /// </summary>
    public static void HandleScoresResult(IGraphResult result)
    {
        if (result == null)
            return;

        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }

        Debug.Log(result.RawResult);

        //parse all the scores and update the matching friends
        object resultList;

        if (result.ResultDictionary.TryGetValue("data", out resultList))
        {
            List<object> dataList = (List<object>)resultList;

            for (int i = 0; i < dataList.Count; i++)
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)dataList[i];

                long score;
                Utilities.TryGetValue(dict, "score", out score);

                object userObj = null;

                dict.TryGetValue("user", out userObj);

                string id = string.Empty;
                Dictionary<string, object> userDict = (Dictionary<string, object>)userObj;
                Utilities.TryGetValue(userDict, "id", out id);

                UpdateFriendFromServer(id, score, string.Empty);
            }
        }
    }

    public static void HandleServerFacebookLeaderboard(List<LeaderboardPlayerContainer> players)
    {
        // Null or empty input changes nothing.
        if (players == null)
            return;

        if (players.IsEmpty())
            return;

        for (int i = 0; i < players.Count; i++)
        {
            LeaderboardPlayerContainer fbPlayer = players[i];

            // A null element ends the whole method, so sorting and the panel update are skipped
            // for that call.
            if (fbPlayer == null)
                return;

            UpdateFriendFromServer(fbPlayer.FacebookId, fbPlayer.Score, fbPlayer.Name);
        }

        SortFriends();

        UIController.Instance.LeaguePanel.ServerFacebookDataArrived();
    }

    static void SortFriends()
    {
        if (friends == null)
            return;

        // The current player sorts first and everyone else by descending score. The comparer
        // checks both sides, and null entries sort last.
        friends.Sort((FacebookFriendData f1, FacebookFriendData f2) => {
            if (f1 == f2)
                return 0;
            if (f1 == null)
                return 1;
            if (f2 == null)
                return -1;
            if (f1.IsCurrentPlayer != f2.IsCurrentPlayer)
                return f1.IsCurrentPlayer ? -1 : 1;

            // Reversed comparison gives descending scores: f1 at 50 and f2 at 80 gives
            // 80.CompareTo(50) > 0, so f1 goes after f2.
            return f2.Score.CompareTo((f1.Score));
        });
    }

    /// <summary>
    /// A null id is ignored and an unknown id only logs an error. Otherwise both the score and the
    /// display name are overwritten.
    /// </summary>
    static void UpdateFriendFromServer(string id, long score, string playerName)
    {
        if (id == null)
            return;

        FacebookFriendData friend = GetFriendWithId(id);

        if (friend == null)
        {
            Debug.LogError("Couldn't update score for friend with ID " + id + "! Friend not found!");
            return;
        }

        friend.Score = score;
        friend.PlayerName = playerName;
    }

    /// <summary>
    /// The current player, once CurrentPlayerFbData is set, is checked before the list.
    /// </summary>
    static FacebookFriendData GetFriendWithId(string id)
    {
        // A null friend list returns null even when the id belongs to the current player.
        if (id == null || Friends == null)
            return null;

        if (CurrentPlayerFbData != null && string.Compare(id, CurrentPlayerFbData.FacebookId) == 0)
        {
            return CurrentPlayerFbData;
        }

        for (int i = 0; i < Friends.Count; i++)
        {
            if (Friends[i] != null && string.Compare(id, Friends[i].FacebookId) == 0)
            {
                return Friends[i];
            }
        }

        return null;
    }

    /// <summary>
    /// returns dummy data that can be used for testing purpose, if server data is messed up
    /// </summary>
    /// <returns></returns>
    static List<FacebookFriendData> CreateDummyData()
    {
        List<FacebookFriendData> dummyList = new List<FacebookFriendData>();

        // The player entry has an empty id, so id lookups do not match it.
        FacebookFriendData player = new FacebookFriendData(PlayerProfile.CurrentPlayer.Name, string.Empty);
        player.IsCurrentPlayer = true;
        dummyList.Add(player);

        int count = 25;
        for (int i = 0; i < count; i++)
        {
            FacebookFriendData friend = new FacebookFriendData("Friend " + i, "id_" + i);
            // Random.Range with ints excludes the upper bound, so friend 3 scores between 31 and
            // 38 and scores rise with the index.
            friend.Score = (i * 10) + UnityEngine.Random.Range(1, 9);
            dummyList.Add(friend);
        }

        return dummyList;
    }

    #endregion Handlers

    #region Facebook Analytics

    public static void LogFBPurchaseEvent(string dollarPrice, float price, string name, string currencyCode, bool success)
    {
        // Nothing is logged in debug or testing builds.
        if (GalvoviaSettings.IsDebug || GalvoviaSettings.IsTesting)
            return;

        // Parses with invariant culture and thousands separators, so "1,299.99" gives 1299.99.
        // Unparseable or non-positive input leaves validPrice null, so the event carries no value
        // to sum; price still goes into the parameters.
        float.TryParse(dollarPrice, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out float dPrice);
        float? validPrice = null;
        if (dPrice > 0)
            validPrice = dPrice;

        var param = new Dictionary<string, object>
        {
            {"fb_iap_name", name},
            {"fb_purchase_price",  price},
            {"fb_purchase_currency", currencyCode},
            {"fb_player_name", PlayerProfile.CurrentPlayer.Name},
            {"fb_player_id", PlayerProfile.CurrentPlayer.FriendlyId},
            {"fb_purchase_successful", success},
        };


        FB.LogAppEvent("fb_mobile_purchase", validPrice, param);
    }
    #endregion Facebook Analytics
}

public class GraphUtil
{
    /// <summary>
    /// Each argument that is given adds a "&amp;key=value" pair, and any pair appends "?g" plus the
    /// pairs. Id 7 with width 50 and onlyURL gives "/7/picture?g&amp;width=50&amp;redirect=false";
    /// no arguments leave "/7/picture".
    /// </summary>
    public static string GetPictureQuery(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        string endpoint = String.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width.ToString() : "";
        query += height != null ? "&height=" + height.ToString() : "";
        query += type != null ? "&type=" + type : "";
        if (onlyURL)
        {
            query += "&redirect=false";
        }
        if (query != "")
        {
            endpoint += "?g" + query;
        }
        return endpoint;
    }
}
