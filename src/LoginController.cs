using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Fabric.Answers;
using Fabric.Crashlytics;
using Facebook.Unity;
using UnityEngine;

public class LoginController
{
    public static bool ServerSocketOpenedAtLeastOnce;
    public static bool HospitalRetrieved;
    public static bool ShouldReportLoginSceneError = true;
    public static bool GameSceneIsLoading;
    private static float loginSceneStartTime;

    public static bool FinishedInitLoginState = false;
    private static bool appsFlyerInitialized;
    private static bool soomlaInitialized;

    public static void UpdateStep()
    {
        if (ShouldReportLoginSceneError)
        {
            var timeSpent = Time.realtimeSinceStartup - loginSceneStartTime;
            if (timeSpent > 60f)
            {
                SendErrorLoadingEvent((int)timeSpent);
            }
        }
    }

    private static void SendErrorLoadingEvent(int timeSpent)
    {
        ShouldReportLoginSceneError = false;

        if (GalvoviaSettings.IsDebug)
        {
            return;
        }

        CrashManager.SetCrashlyticsKey("server_socket_open", ServerSocketOpenedAtLeastOnce.ToString());
        CrashManager.SetCrashlyticsKey("hospital_retrieved", HospitalRetrieved.ToString());
        CrashManager.SetCrashlyticsKey("game_scene_loading", GameSceneIsLoading.ToString());
        CrashManager.SetCrashlyticsKey("login_scene_time_spent", timeSpent.ToString());
        CrashManager.LogException("HospitalLoading", "Too much time spent in login scene");
    }

    public static void InitLoginState()
    {
        InitLoginSceneFlags();

        CrashManager.LogCrashlytics("Initializing login state...");
        GameStateManager.ResetGameFlags();
        FacebookManager.InitFacebook();
        InitThirdParty();
        CrashManager.SetDefaultDeviceId(ServerSettings.GetDeviceId());

        // Set background behaviour.
        Application.runInBackground = false;

        // Frame rate
        if (!Application.isEditor)
        {
            Application.targetFrameRate = 30;
        }

        LocalizationManager.LoadSavedLanguage();
        AnalyticsManager.InitLoginState();
        TimeManager.Init();

        AnalyticsManager.SendAppsFlyerAnalytics("af_open");

        CrashManager.LogCrashlytics("Login state initialized");

        InitGoogleLogin();
    }

    private static void InitGoogleLogin()
    {
        if (Application.isEditor || PlayGamesManager.IsSignedIn())
        {
            FinishedInitLoginState = true;
            return;
        }

        int timesShown = PlayerPrefsManager.GetTimesGoogleLoginShown();
        bool loggedIn = PlayerPrefsManager.GetWasLoggedInToGoogle();
        bool showPopup = timesShown == 1 && !loggedIn;
        bool tryLogin = timesShown < 2 || loggedIn;

        if (showPopup)
        {
            GenericAdvisorDialog.Instance.ShowDialog(LocalizationManager.GetText("INFOMESSAGES_INFO_LINKING_GOOGLE_TEXT"), LocalizationManager.GetText("CONFIRMATION_OK"), OnLinkGoogleAccountHandler, GenericAdvisorDialog.PrNeutral);
        }
        else if (tryLogin)
        {
            TryLoginToGoogle();
        }
    }

    static readonly Action OnLinkGoogleAccountHandler = () =>
    {
        GenericAdvisorDialog.Instance.ToggleVisibility(false);
        TryLoginToGoogle();
    };

    private static void TryLoginToGoogle()
    {
        if (signInToGoogleCb == null)
        {
            signInToGoogleCb = () =>
            {
                FinishedInitLoginState = true;
                if(!PlayGamesManager.IsSignedIn())
                {
                    var timesShown = PlayerPrefsManager.GetTimesGoogleLoginShown();
                    PlayerPrefsManager.SetTimesGoogleLoginShown(timesShown + 1);
                }
            };
        }

        PlayGamesManager.SignIn(signInToGoogleCb);
    }

    static Action signInToGoogleCb;

    private static void InitLoginSceneFlags()
    {
        GameSceneIsLoading = false;
        ServerSocketOpenedAtLeastOnce = false;
        HospitalRetrieved = false;
        loginSceneStartTime = Time.realtimeSinceStartup;
        ShouldReportLoginSceneError = true;
    }

    public static void LoadHospitalFromLoginResponse(LoginResponseData serverData, bool loadPlayer)
    {
        CrashManager.LogCrashlytics("Login response data arrived, loading data from response...");

        LoginController.HospitalRetrieved = true;

        HospitalContainer hospitalToLoad = null;
        HospitalAnalyticsContainer lifetimeStats = null;
        PlayerContainer playerToLoad = null;
        long serverUtc = 0;
        float timeSpentAway = 0.0f;

        if (ShouldUseLocalSave(serverData))
        {
            CrashManager.LogCrashlytics("Using local save!");
            hospitalToLoad = GetLocalSavedHospital();
            playerToLoad = GetLocalSavedPlayer();
            lifetimeStats = GetLocalSavedLifetimeStats();
            timeSpentAway = serverData != null ? GetLocalTimeSpentAway(serverData.CurrentUtc) : GetLocalTimeSpentAway(TimeManager.DateTimeToUnixTimeStamp(DateTime.UtcNow));
            serverUtc = serverData?.CurrentUtc ?? 0;
        }
        else if (serverData != null)
        {
            CrashManager.LogCrashlytics("Using server save!");
            hospitalToLoad = serverData.HospitalContainer;
            playerToLoad = serverData.PlayerContainer;
            lifetimeStats = serverData.LifetimeStats;
            timeSpentAway = serverData.TimeSpentAway;
            serverUtc = serverData.CurrentUtc;
        }

        if (serverData != null)
        {
            if (serverData.SupportGifts != null)
            {
                SupportGiftsManager.AddSupportGifts(serverData.SupportGifts);
            }

            if (serverData.LeaguesData != null)
            {
                LeagueManager.Instance.InitFromServerData(serverData.LeaguesData);
            }

            if (serverData.CurrentEventData != null)
            {
                CityEventManager.InitFromServer(serverData.CurrentEventData);
            }
        }

        if (loadPlayer)
        {
            InitSavedPlayer(playerToLoad);
            AnalyticsManager.InitLifetimeStats(lifetimeStats);

            if (playerToLoad != null && ((serverData != null && serverData.SoomlaEnabled) || GameStateManager.LocalPlay))
            {
                InitSoomla(playerToLoad.PlayerId, playerToLoad.IsPayer);
            }
            else
            {
                Crashlytics.Log("Skipping Soomla initialization");
            }
        }

        InitSavedHospital(hospitalToLoad);
        TimeManager.Init(serverUtc);

        if (!SceneController.IsCurrentSceneGame())
        {
            CrashManager.LogCrashlytics("Initializing hospital load LC analytics...");
            AnalyticsManager.InitStartTime();
            AnalyticsManager.HospitalLoadingStarted("StartGame");
        }

        HospitalTimeSimulator.SetSecondsToSimulate(timeSpentAway);
    }

    static bool ShouldUseLocalSave(LoginResponseData serverData)
    {
        if (serverData == null)
        {
            return true;
        }

        if (!DoesLocalSaveExist() || !VerifyLocalSave())
        {
            return false;
        }

        var local = GetLocalSavedPlayer();
        var localHospital = GetLocalSavedHospital();


        if (string.Compare(local.PlayerId, serverData.PlayerContainer.PlayerId) != 0)
        {
            return false;
        }

        if(!IsLocalSaveMoreAdvanced(localHospital, serverData.HospitalContainer))
        {
            return false;
        }

        long localTimeSpentAway = GetLocalTimeSpentAway(serverData.CurrentUtc);
        long serverTimeSpentAway = serverData.TimeSpentAway;
        if (serverTimeSpentAway > localTimeSpentAway)
        {
            return true;
        }

        return false;
    }
    private static bool IsLocalSaveMoreAdvanced(HospitalContainer local, HospitalContainer server)
    {
        if (local == null)
        {
            return false;
        }

        if (server == null)
        {
            return true;
        }

        int localRoomCount = 0;
        int serverRoomCount = 0;

        if (server.StaticItems != null && server.StaticItems.Rooms != null && server.StaticItems.StoredRooms != null)
        {
            serverRoomCount = server.StaticItems.Rooms.Count + server.StaticItems.StoredRooms.Count;
        }    
        if (local.StaticItems != null && local.StaticItems.Rooms != null && local.StaticItems.StoredRooms != null)
        {
            localRoomCount = local.StaticItems.Rooms.Count + local.StaticItems.StoredRooms.Count;
        }

        if (serverRoomCount > localRoomCount)
        {
            return false;
        }

        return true;
    }

    static void InitSavedPlayer(PlayerContainer container)
    {
        bool newPlayer = false;
        if (container != null)
        {

            if (container.Exp == 0 && container.Money == 0 && container.PremiumMoney == 0)
            {
                newPlayer = true;
            }
            PlayerProfile.InitPlayerFromServer(container, newPlayer);
        }
    }

    static void InitSavedHospital(HospitalContainer container)
    {
        if (container != null)
        {
            Hospital.RememberHospitalContainer(container);
        }
    }

    public static PlayerContainer GetLocalSavedPlayer()
    {
        string serverData = PlayerPrefsManager.GetSavedPlayer();
        var player = PlayerContainer.LoadPlayerDataFromString(serverData);
        return player;
    }

    public static HospitalContainer GetLocalSavedHospital()
    {
        string serverData = PlayerPrefsManager.GetSavedHospital();
        HospitalContainer hospital = HospitalContainer.LoadHospitalDataFromString(serverData);

        return hospital;
    }
    public static HospitalAnalyticsContainer GetLocalSavedLifetimeStats()
    {
        string serverData = PlayerPrefsManager.GetSavedLifetimeStats();
        var hospital = HospitalAnalyticsContainer.LoadStatsFromString(serverData);

        return hospital;
    }
    public static long GetLocalSaveTime()
    {
        string logoutTimestamp = PlayerPrefsManager.GetLocalLogoutTimestamp();

        if (logoutTimestamp == null)
        {
            return 0;
        }

        long time = long.Parse(logoutTimestamp);
        return time;
    }

    public static long GetLocalTimeSpentAway(long serverUTC)
    {
        var localTime = GetLocalSaveTime();

        var timeDif = serverUTC - localTime;

        return timeDif;
    }

    public static bool DoesLocalSaveExist()
    {
        var player = GetLocalSavedPlayer();
        var hospital = GetLocalSavedHospital();

        return player != null && hospital != null;
    }

    public static bool VerifyLocalSave()
    {
        string data = PlayerPrefsManager.GetSavedPlayer();
        string checksum = PlayerPrefsManager.GetSavedPlayerChecksum();

        if (data == null || checksum == null)
        {
            return false;
        }
        else
        {
            string calculatedChecksum = PlayerPrefsManager.CalculatePlayerChecksum(data);
            int result = string.Compare(calculatedChecksum, checksum);
            return result == 0;
        }
    }

    #region ThirdParty

    public static void InitThirdParty()
    {
        InitAppsFlyer();
    }

    private static void InitAppsFlyer()
    {
        if (appsFlyerInitialized)
        {
            return;
        }
        appsFlyerInitialized = true;

        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");

        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");

        UnityMainThreadDispatcher.Instance().Enqueue(RegisterAppsFlyerIosUninstall());

        AppsFlyer.setIsDebug(GalvoviaSettings.IsDebug);
    }

    static IEnumerator RegisterAppsFlyerIosUninstall()
    {
        yield break;
    }

    private static void InitSoomla(string playerId, bool isPayer)
    {
        if (GalvoviaSettings.IsTesting)
        {
            return;
        }

        if (soomlaInitialized)
        {
            return;
        }
        soomlaInitialized = true;

        string eventEndpointUrl = "YOUR_SOOMLA_TRACEBACK_TOKEN";
        bool enableCrashFileDump =
#if UNITY_EDITOR
        // Never upload dump in editor (token would not work)
            false;
#else
            GalvoviaSettings.IsDebug;
#endif

        Soomla.Traceback.SoomlaTraceback.Initialize(eventEndpointUrl, playerId);
        Soomla.Traceback.SoomlaTraceback.SetUserConsent(false);

        // needed for payer detection in soomla
        if (isPayer)
        {
            var tags = new List<string>();
            tags.Add("is_payer");
            Soomla.Traceback.SoomlaTraceback.AddTags(tags);
        }
    }

    #endregion

}
