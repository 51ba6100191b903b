/*
 * Drives the per-tick simulation of a loaded hospital and manages its lifecycle. A coroutine loads
 * the hospital in five delayed phases. FixedUpdate then advances each game subsystem together with
 * the ping, autosave and auto-logout checks. Focus, quit and visit handlers tear the scene down or
 * resync the clock. All per-tick work is gated by ShouldRunUpdate, which reads the static flags in
 * GameStateManager, and saves build the hospital and player containers once and write them to
 * PlayerPrefs, to the server over the socket, or both.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class GameLoopController : MonoBehaviour
{

    /// <summary>
    /// Cached by Instance. It is looked up in the scene on first access, or again once the cached
    /// object has been destroyed, because Unity's null check is true for destroyed objects.
    /// </summary>
    private static GameLoopController instance;

    /// <summary>
    /// Seconds since the last local save. It is reset only by AutoSaveGame when that call writes
    /// locally.
    /// </summary>
    private float localAutosaveTimer;
    /// <summary>
    /// Seconds since the last server save request. It is reset whenever AutoSaveGame is asked to
    /// save to the server, even if SaveToServer then sends nothing.
    /// </summary>
    private float serverAutosaveTimer;
    /// <summary>
    /// Seconds since the last event score save. It is reset only by PerformEventAutosave.
    /// </summary>
    private float eventAutosaveTimer;

    /// <summary>
    /// Set when no ping has succeeded for 72 seconds, and cleared by a successful ping response or
    /// a new hospital load. While it is set, server saves are not sent and the ping loop counts
    /// reconnectionTime instead of checking for loss.
    /// </summary>
    public bool ConnectionLost;

    #region Ping loop

    /// <summary>
    /// Seconds since the last successful ping response, measured by CheckConnectionLoss against 72.
    /// </summary>
    private float lastPingTime;

    /// <summary>
    /// Seconds since the last ping request. A new request is sent once this reaches 12.
    /// </summary>
    private float nextPing;

    /// <summary>
    /// Seconds spent with ConnectionLost set. Once it reaches 24, the ping loop stops sending
    /// requests.
    /// </summary>
    private float reconnectionTime;

    /// <summary>
    /// Countdown started by a maintenance ping response. Null means no auto logout is pending, and
    /// it is reset to null by each hospital load.
    /// </summary>
    private TimeObject AutoLogoutTime;

    #endregion Ping loop

    public static GameLoopController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameLoopController>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so every timer here advances
    /// in fixed increments regardless of frame rate. The ping, autosave and logout checks run after
    /// the subsystem steps, so a save taken here includes this step's changes.
    /// </summary>
    public void FixedUpdate()
    {
        if (!ShouldRunUpdate())
        {
            return;
        }

        PatientGenerator.Instance.UpdateStep();
        SpecialPatientGenerator.GetGenerator(PatientClass.Special).UpdateStep();
        SpecialPatientGenerator.GetGenerator(PatientClass.Vip).UpdateStep();
        CityPatientGroupManager.Instance.UpdateStep();
        StaffHiringManager.UpdateStep(Time.deltaTime);
        PatientBlockerManager.Instance.UpdateStep(Time.deltaTime);
        PatientCommentManager.Instance.UpdateStep(Time.deltaTime);
        WarehouseDailyStore.Instance.UpdateStep();
        BlueprintStore.Instance.UpdateStep();
        ResearchCraftManager.Instance.UpdateStep();
        HospitalGlobalEffects.Instance.UpdateStep();
        QuestManager.UpdateStep();
        HospitalAlertManager.Instance.UpdateStep(Time.deltaTime);
        CityEventManager.UpdateStep(Time.deltaTime);
        ServerPingLoop();
        CheckAutosaves(Time.deltaTime);
        CheckEventAutosave(Time.deltaTime);
        CheckAutoLogout();
        AnalyticsManager.CheckPlayTimeEvents();
    }

    public void Update()
    {
        if (!ShouldRunUpdate())
        {
            return;
        }

        // This is the only per-frame step, and it uses the variable frame delta rather than the
        // fixed one.
        AnalyticsManager.UpdateStep(Time.deltaTime);
    }

    /// <summary>
    /// Returns false while a hospital is loading or offline time is being simulated. The update
    /// loops, IsAutoSaveEnabled and the focus handler all check it first.
    /// </summary>
    public static bool ShouldRunUpdate()
    {
        return !GameStateManager.IsSimulatingTime && !GameStateManager.IsLoadingHospital;
    }

    public void CloseHospitalSceneAndReload(bool saveGame = true)
    {
        // The save runs before the login scene loads, while the hospital data still exists.
        CloseHospitalScene(saveGame);
        SceneController.LoadLogin();
    }

    private void CloseHospitalScene(bool performSave = true)
    {
        // A close requested during loading does nothing at all: no save, no socket close and no
        // teardown of the partly built hospital.
        if (GameStateManager.IsLoadingHospital)
        {
            return;
        }

        // A placement or move in progress is reverted first, so the save below is not taken
        // mid-placement.
        if (GameStateManager.Instance.IsMovingGridItem())
        {
            GameController.Instance.RevertToIdle();
            UIController.Instance.UpdateUIState();
        }

        if (performSave)
        {
            // AutoSaveGame still applies IsAutoSaveEnabled, so for a visited hospital or a failed
            // load this writes nothing.
            AutoSaveGame();
        }

        if (performSave && ShouldPerformEventAutosave())
        {
            PerformEventAutosave();
        }
        
        // Teardown comes after the saves because they read the live hospital and use the socket.
        WebSocketCommunicator.Instance.CloseSocket();
        Hospital.DataContainer = null;
        Hospital.DestroyHospital();
    }

    /// <summary>
    /// Once the maintenance countdown set by PingRequestHandled finishes, the scene is saved, torn
    /// down and the login scene loaded. The countdown itself is cleared by the next
    /// InitHospitalLoading.
    /// </summary>
    private void CheckAutoLogout()
    {
        if (AutoLogoutTime == null)
        {
            return;
        }

        if (AutoLogoutTime.HasFinished)
        {
            CloseHospitalScene();
            SceneController.LoadLogin();
        }
    }

    private void CheckAutosaves(float deltaTime)
    {
        // Both timers advance even while saving is disabled, so a save that fell due happens on
        // the first allowed step. For example, after 400 blocked seconds the server timer is past
        // 300, and both saves run at once.
        localAutosaveTimer += deltaTime;
        serverAutosaveTimer += deltaTime;

        if (!IsAutoSaveEnabled())
        {
            return;
        }

        if (GameStateManager.Instance.IsMovingGridItem())
        {
            return;
        }

        bool saveServer = ShouldPerformServerAutosave();
        bool saveLocal = ShouldPerformLocalAutoSave();

        // A server save also writes locally and resets both timers, so local-only saves fill the
        // gaps between server saves. For example, local saves run at 30, 60 and so on up to 270
        // seconds, and at 300 one combined save resets both timers.
        if (saveServer)
        {
            AutoSaveGame();
        }
        else if (saveLocal)
        {
            AutoSaveGame(true, false);
        }
    }

    private bool ShouldPerformLocalAutoSave()
    {
        return localAutosaveTimer >= 30f;
    }

    private bool ShouldPerformServerAutosave()
    {
        return serverAutosaveTimer >= 300f;
    }

    /// <summary>
    /// Saving is off in testing, during loading or time simulation, while visiting another
    /// hospital, before a load has succeeded, and while AutosaveManuallyBlocked is set.
    /// </summary>
    private bool IsAutoSaveEnabled()
    {
        if (GalvoviaSettings.IsTesting || !ShouldRunUpdate() || GameStateManager.IsVisitingHospital)
        {
            return false;
        }

        if (!GameStateManager.HospitalLoadedSuccessfully || GameStateManager.AutosaveManuallyBlocked)
        {
            return false;
        }

        return true;
    }

    public void AutoSaveGame(bool saveLocal = true, bool saveServer = true)
    {
        if (!IsAutoSaveEnabled())
        {
            return;
        }

        // The containers are built once and shared by both targets, so the local and server copies
        // hold the same state.
        HospitalContainer hospitalContainer = HospitalContainer.CompleteHospitalToContainer();
        PlayerContainer playerContainer = PlayerContainer.PlayerToContainer(true);
        HospitalAnalyticsContainer lifetimeStats = AnalyticsManager.LifetimeStats;

        if (saveLocal)
        {
            SaveLocal(hospitalContainer, playerContainer, lifetimeStats);
            localAutosaveTimer = 0;
        }

        if (saveServer)
        {
            SaveToServer(hospitalContainer, playerContainer, lifetimeStats);
            serverAutosaveTimer = 0;
        }
    }

    private void SaveToServer(HospitalContainer hospital, PlayerContainer player, HospitalAnalyticsContainer lifetimeStats)
    {
        if (hospital == null || player == null)
        {
            return;
        }

        // Nothing is sent in local play or while the connection is lost, and the request is not
        // retried here.
        if (!GameStateManager.LocalPlay && !ConnectionLost)
        {
            int beautyValue = AestheticsNeedManager.Instance.HospitalBeautyValue;
            WebSocketCommunicator.Instance.RequestAutosave(hospital, player, lifetimeStats, beautyValue);
        }
    }

    private void SaveLocal(HospitalContainer hospital, PlayerContainer player, HospitalAnalyticsContainer lifetimeStats)
    {
        if (hospital == null || player == null)
        {
            return;
        }

        // Each part goes through its own PlayerPrefsManager setter, and Commit runs once after all
        // four are set.
        string hospitalJson = hospital.ToJson();
        PlayerPrefsManager.SetSavedHospital(hospitalJson);

        string playerJson = JsonConvert.SerializeObject(player);
        PlayerPrefsManager.SetSavedPlayer(playerJson);

        System.DateTime now = TimeManager.Now;
        // The logout time is stored as the decimal text of the Unix timestamp of TimeManager.Now.
        string timestamp = TimeManager.DateTimeToUnixTimeStamp(now).ToString();
        PlayerPrefsManager.SetLocalLogoutTimestamp(timestamp);

        string lifetimeStatsJson = lifetimeStats.ToJson();
        PlayerPrefsManager.SetSavedLifetimeStats(lifetimeStatsJson);

        PlayerPrefsManager.Commit();
    }
    
    /// <summary>
    /// Runs each fixed step in online play. If no response succeeds, pings go out at 12, 24, 36
    /// seconds and so on, and after six intervals lastPingTime reaches 72 and the connection is
    /// marked lost. Twenty-four seconds later HasReconnectionFailed turns true and no further pings
    /// are requested.
    /// </summary>
    private void ServerPingLoop()
    {
        if (GameStateManager.LocalPlay || GameStateManager.ApplicationSentToBackground)
        {
            // In local play or while backgrounded, both timers freeze, so time away does not count
            // toward connection loss.
            return;
        }

        lastPingTime += Time.deltaTime;
        nextPing += Time.deltaTime;

        // nextPing keeps growing while sending is stopped, so a ping goes out at once after
        // ConnectionLost clears.
        bool alreadyDone = HasReconnectionFailed();

        if (nextPing >= 12f && !alreadyDone)
        {
            WebSocketCommunicator.Instance.RequestPing();
            nextPing = 0;
        }

        // While the connection is lost, CheckConnectionLoss is not called, so the dialog is not
        // shown again each step.
        if (ConnectionLost)
        {
            reconnectionTime += Time.deltaTime;
        }
        else
        {
            CheckConnectionLoss();
        }
    }

    /// <summary>
    /// Returns false in local play. Otherwise it returns the ConnectionLost flag, after first
    /// setting it if 72 seconds have passed without a successful ping.
    /// </summary>
    public bool CheckConnectionLoss()
    {
        if (GameStateManager.LocalPlay)
        {
            return false;
        }

        bool couldNotReconnect = lastPingTime >= 72f;
        if (couldNotReconnect)
        {
            UISingleton<ConnectionLossDialog>.Instance.ToggleVisibility(true);
            GameStateManager.Instance.IsLoggedIn = false;
            // reconnectionTime restarts here, so the 24-second window counts from the moment of
            // loss.
            reconnectionTime = 0;
            ConnectionLost = true;
        }

        return ConnectionLost;
    }

    public bool HasReconnectionFailed()
    {
        return ConnectionLost && reconnectionTime >= 24f;
    }

    /// <summary>
    /// A maintenance response starts the auto-logout countdown only if none is pending. A lost
    /// session shows its dialog and returns before the success handling, so lastPingTime is not
    /// reset.
    /// </summary>
    public void PingRequestHandled(bool success, bool isMaintenance, bool hasLostSession)
    {
        if (isMaintenance && AutoLogoutTime == null)
        {
            GenericAdvisorDialog.Instance.ShowMaintenanceInfoDialog();
            AutoLogoutTime = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(180));
        }

        if (hasLostSession)
        {
            GenericAdvisorDialog.Instance.ShowSessionLostInfoDialog();
            return;
        }

        if (success)
        {
            // Resetting lastPingTime is what keeps CheckConnectionLoss from firing.
            lastPingTime = 0;
            ConnectionLost = false;
            // After a loss IsLoggedIn is false, so the first good ping also requests a session
            // refresh.
            if (!GameStateManager.Instance.IsLoggedIn)
            {
                WebSocketCommunicator.Instance.RequestRefreshSession();
            }
        }
    }

    private void Start()
    {
        loadingCoroutine = null;
        CrashManager.LogCrashlytics("Started loading hospital...");
        StartHospital();
    }

    private Coroutine loadingCoroutine;

    public void StartHospital()
    {
        // This guard prevents a second concurrent load. The coroutine clears the handle only when
        // it completes.
        if (loadingCoroutine != null)
        {
            // already running
            return;
        }

        loadingCoroutine = StartCoroutine(startHospitalLoadingCoroutine());
    }

    /// <summary>
    /// Resets per-load state before any phase runs: no pending logout, no lost connection and a
    /// phase counter of zero. It also sets IsLoadingHospital, which keeps the update loops and
    /// autosave idle until loading ends.
    /// </summary>
    private void InitHospitalLoading()
    {
        AutoLogoutTime = null;
        ConnectionLost = false;

        GameStateManager.CurrentLoadingPhase = 0;
        SceneController.ResetIdGenerators();
        GameStateManager.HospitalLoadedSuccessfully = false;
        GameStateManager.IsLoadingHospital = true;
        UIController.Instance.HospitalLoadingStarted();

        if (PlayerProfile.CurrentPlayer.IsNewlyRegistered)
        {
            AudioManager.Instance.EnableAllSounds();
        }

        GameController.Instance.CreateGameObjectParents();
    }

    /// <summary>
    /// Loads in five phases, each raising CurrentLoadingPhase (1 through 5) and then yielding for
    /// LoadingPhaseDelay seconds, so frames render between the heavy steps. Creation precedes
    /// initialization, and offline simulation runs on the initialized hospital before
    /// IsLoadingHospital clears.
    /// </summary>
    IEnumerator startHospitalLoadingCoroutine()
    {
        InitHospitalLoading();
        if (Application.isEditor)
        {
            FacebookManager.InitFacebook();
        }

        GameStateManager.CurrentLoadingPhase += 1;

        CrashManager.LogCrashlytics("1st hospital loading phase done");

        yield return new WaitForSeconds(GalvoviaSettings.LoadingPhaseDelay);

        Hospital.Instance.CreateHospital();

        GameStateManager.CurrentLoadingPhase += 1;

        CrashManager.LogCrashlytics("2nd hospital loading phase done");

        yield return new WaitForSeconds(GalvoviaSettings.LoadingPhaseDelay);

        Hospital.Instance.InitHospital();

        GameStateManager.CurrentLoadingPhase += 1;

        CrashManager.LogCrashlytics("3rd hospital loading phase done");

        yield return new WaitForSeconds(GalvoviaSettings.LoadingPhaseDelay);

        if (ShouldRunTimeSimulation())
        {
            HospitalTimeSimulator.SimulateHospital();
        }

        GameStateManager.CurrentLoadingPhase += 1;

        CrashManager.LogCrashlytics("4th hospital loading phase done");

        yield return new WaitForSeconds(GalvoviaSettings.LoadingPhaseDelay);

        SupportGiftsManager.ClaimSupportGifts();

        GameStateManager.CurrentLoadingPhase += 1;

        CrashManager.LogCrashlytics("5th hospital loading phase done");

        yield return new WaitForSeconds(GalvoviaSettings.LoadingPhaseDelay);

        MoveCameraToInitialPosition();

        // This must be false before FinishHospitalCreation, because the AutoSaveGame call there
        // checks ShouldRunUpdate.
        GameStateManager.IsLoadingHospital = false;
        FinishHospitalCreation();

        // Clearing the handle lets StartHospital begin a new load.
        loadingCoroutine = null;
    }

    /// <summary>
    /// There is no simulation when visiting, when there is no stored hospital data, or for a newly
    /// registered player. Otherwise the tutorial state decides.
    /// </summary>
    public bool ShouldRunTimeSimulation()
    {
        if (GameStateManager.IsVisitingHospital || Hospital.DataContainer == null || PlayerProfile.CurrentPlayer.IsNewlyRegistered)
        {
            return false;
        }

        return TutorialActionManager.ShouldRunTimeSimulation();
    }

    public void FinishHospitalCreation()
    {
        CrashManager.LogCrashlytics("Finishing hospital creation...");

        RoomWallManager.RebuildRoomWalls(RoomManager.PlacedRooms);
        RoomWallManager.RebuildRoomWalls(RoomManager.ConstructionSites);
        HospitalEnvironmentManager.Instance.UpdateEnvironment();

        DailyLoginManager.Instance.CheckDailyStreak();

        UIController.Instance.HospitalLoadingFinished();

        if (PlayerProfile.CurrentPlayer.IsNewlyRegistered)
        {
            PlayerProfile.CurrentPlayer.InitNewlyRegisteredUser();
            UIController.Instance.MainUIController.HospitalLoaded();
        }

        // Set before the AutoSaveGame call below, which refuses to save until the load has
        // succeeded.
        GameStateManager.HospitalLoadedSuccessfully = true;

        // A visited hospital only gets its owner's name shown. The save and the completion calls
        // to the other managers are skipped.
        if (GameStateManager.IsVisitingHospital)
        {
            if (NeighbourRequestManager.Instance.RequestedPlayerName != null)
            {
                string playerName = NeighbourRequestManager.Instance.RequestedPlayerName;
                UIController.Instance.MainUIController.RefreshName(playerName);
            }
        }
        else
        {
            AutoSaveGame();
            FacebookManager.GameLoadingCompleted();
            PremiumSaleManager.Instance.GameLoadingCompleted();
            TimedContentManager.Instance.GameLoadingFinished();
            AbGroupTestingManager.GameLoadingFinished();

            AchievementsManager.Instance.CheckAll();
            AchievementsManager.Instance.SyncPlayGamesAchievements();
        }

        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.ResetMusicTimer(2);
        }

        CrashManager.LogCrashlytics("Collecting garbage...");

        System.GC.Collect();

        CrashManager.LogCrashlytics("Hospital creation done! Logging analytics...");

        if (!GalvoviaSettings.IsTesting && !GameStateManager.IsVisitingHospital)
        {
            AnalyticsManager.HospitalLoadingFinished();
            MobusiImplementation.Instance.Init();
        }

        // Records whether the analytics singleton exists. StartSceneManager reads this flag on the
        // next launch.
        if (AlleTro.Analytics.DesignPatterns.Singleton<AlleTro.Analytics.Analytics>.Instance != null)
        {
            PlayerPrefsManager.SetLCALoadingSuccessful(true);
        }
        else if (!Application.isEditor && !GalvoviaSettings.IsTesting)
        {
            CrashManager.LogException("Application", "LCA Instance not present");
        }
    }

    /// <summary>
    /// Centers the camera five columns right of the entrance. For example, an entrance at (10, 4)
    /// targets cell (15, 4). With no entrance or no such cell, the camera stays where it is.
    /// </summary>
    private void MoveCameraToInitialPosition()
    {
        GridCell spawnPos = Hospital.Instance.HospitalEntrance;
        if (spawnPos == null)
        {
            return;
        }

        GridCell dest = GridManager.Instance.GetGridCell(spawnPos.GridX + 5, spawnPos.GridY);
        if (dest == null)
        {
            return;
        }

        CameraManager.Instance.AnimateCameraOverTarget(dest.Position);
    }

    /// <summary>
    /// The timer always grows, and a save runs once it exceeds 30 seconds during participation in
    /// an active event. A long gap before joining can therefore send on the first eligible step.
    /// This path ignores IsAutoSaveEnabled.
    /// </summary>
    private void CheckEventAutosave(float deltaTime)
    {
        eventAutosaveTimer += deltaTime;
        if (ShouldPerformEventAutosave() && eventAutosaveTimer > 30f)
        {
            PerformEventAutosave();
        }
    }

    /// <summary>
    /// Returns true only online, with a current event that is active and that the player takes part
    /// in.
    /// </summary>
    private bool ShouldPerformEventAutosave()
    {
        if (GameStateManager.LocalPlay)
        {
            return false;
        }

        if (CityEventManager.CurrentEvent == null || !CityEventManager.CurrentEvent.IsActive || !CityEventManager.IsParticipatingInEvent)
        {
            return false;
        }

        return true;
    }

    private void PerformEventAutosave()
    {
        // The timer resets as soon as the request is issued, without waiting for a reply.
        WebSocketCommunicator.Instance.RequestSaveEventScore(CityEventManager.CurrentEventScore, CityEventManager.CurrentEvent.GetGoalScores());
        eventAutosaveTimer = 0;
    }

    /// <summary>
    /// Notifications are told of the lost focus before the scene is saved and closed.
    /// </summary>
    public void CloseApplication()
    {
        NotificationsManager.Instance.FocusIsLost();
        CloseHospitalScene(true);
    }

    /// <summary>
    /// Outside the editor, quitting does nothing here; saving on leaving relies on AppLostFocus or
    /// CloseApplication.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (Application.isEditor)
        {
            CloseHospitalScene(true);
        }
    }

    /// <summary>
    /// Focus changes are ignored while loading or simulating. Losing focus while visiting returns
    /// to login, and the save there is refused because visiting disables autosave.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (!ShouldRunUpdate())
        {
            return;
        }

        if (!hasFocus && GameStateManager.IsVisitingHospital)
        {
            CloseHospitalSceneAndReload(true);
            return;
        }

        if (hasFocus)
        {
            AppGainedFocus();
        }
        else
        {
            AppLostFocus();
        }
    }

    /// <summary>
    /// Acts only after AppLostFocus has marked the app as backgrounded. Local play re-initializes
    /// the clock and simulates the whole gap at once. Online play reloads when the socket is dead,
    /// or else requests a session refresh and leaves the clock resync to SessionRefreshed.
    /// </summary>
    private void AppGainedFocus()
    {
        if (GameStateManager.ApplicationSentToBackground)
        {
            if (GameStateManager.LocalPlay)
            {
                if (Application.isEditor)
                {
                    long localTimestamp = TimeManager.DateTimeToUnixTimeStamp(TimeManager.Now);
                    TimeManager.Init(localTimestamp);
                }
                else
                {
                    TimeManager.Init();
                }

                // Seconds away are measured from the time stored by AppLostFocus, using the
                // freshly initialized clock.
                System.TimeSpan timeSpanAway = TimeManager.Now.Subtract(GameStateManager.Instance.TimeLeftHospital);
                double totalSecondsAway = timeSpanAway.TotalSeconds;
                SimulateTimeSpentInBackground((float)totalSecondsAway);
            }
            else
            {
                // A dead socket forces a full reload unless the player was sent outside for a
                // dialog, in which case the session is refreshed instead.
                if (WebSocketCommunicator.Instance.IsSocketDead && !GameStateManager.PlayerSentOutsideForDialog)
                {
                    CloseHospitalSceneAndReload(true);
                }
                else
                {
                    awaitingServerUtc = true;
                    WebSocketCommunicator.Instance.RequestRefreshSession();
                }
            }

            // Cleared here so the ping loop resumes on the next step, before any refresh answer
            // arrives.
            GameStateManager.ApplicationSentToBackground = false;
            NotificationsManager.Instance.FocusIsGained();
        }
    }

    /// <summary>
    /// Set only when a refresh is requested on regaining focus. It tells SessionRefreshed to resync
    /// the clock and simulate the time away, while refreshes requested after a ping leave it false.
    /// </summary>
    private bool awaitingServerUtc;

    /// <summary>
    /// Reverts any placement and records when the app left. It then saves locally, to the server
    /// and the event score, so the state at backgrounding is stored.
    /// </summary>
    private void AppLostFocus()
    {
        if (GameStateManager.Instance.IsMovingGridItem())
        {
            GameController.Instance.RevertToIdle();
            UIController.Instance.UpdateUIState();
        }

        GameStateManager.ApplicationSentToBackground = true;
        GameStateManager.Instance.TimeLeftHospital = TimeManager.Now;
        NotificationsManager.Instance.FocusIsLost();
        AutoSaveGame();

        if (ShouldPerformEventAutosave())
        {
            PerformEventAutosave();
        }
    }

    /// <summary>
    /// Unless the player was sent outside for a dialog, a failed refresh or more than 180 seconds
    /// away reloads from login. For example, 200 seconds away reloads, while 120 seconds keeps the
    /// scene and, if a focus refresh was awaited, simulates those 120 seconds after setting the
    /// clock to serverUtc.
    /// </summary>
    public void SessionRefreshed(bool success, float timeSpentAway, double serverUtc)
    {
        if (!GameStateManager.PlayerSentOutsideForDialog)
        {
            if (!success || timeSpentAway > 180f)
            {
                CloseHospitalSceneAndReload(true);
                return;
            }
        }

        GameStateManager.PlayerSentOutsideForDialog = false;
        GameStateManager.Instance.IsLoggedIn = true;

        if (awaitingServerUtc)
        {
            TimeManager.Init(serverUtc);
            SimulateTimeSpentInBackground(timeSpentAway);
            awaitingServerUtc = false;
            UIController.Instance.AppRegainedFocus();
        }
    }
    
    /// <summary>
    /// Does nothing when ShouldRunTimeSimulation returns false, for example while visiting. The
    /// seconds are passed to the simulator before it runs.
    /// </summary>
    private void SimulateTimeSpentInBackground(float timeAway)
    {
        if (!ShouldRunTimeSimulation())
        {
            return;
        }

        HospitalTimeSimulator.SetSecondsToSimulate(timeAway);
        HospitalTimeSimulator.SimulateHospital();
        GameStateManager.ApplicationSentToBackground = false;
    }

    /// <summary>
    /// Ignored for null data or during a load. The visiting flag is set before loading, so
    /// ShouldRunTimeSimulation, autosave and FinishHospitalCreation all treat the load as a visit.
    /// </summary>
    public void VisitHospital(HospitalContainer container)
    {
        if (container == null)
        {
            return;
        }

        if (GameStateManager.IsLoadingHospital)
        {
            return;
        }

        GameStateManager.IsVisitingHospital = true;
        GameStateManager.Instance.TimeLeftHospital = System.DateTime.Now;
        Hospital.RememberHospitalContainer(container);
        Hospital.ClearHospital();
        UIController.Instance.VisitHospital();

        AnalyticsManager.HospitalLoadingStarted("OtherHospitalVisit");

        StartHospital();
    }

    /// <summary>
    /// The visiting flag is cleared before the load, so the load and later saves treat this as the
    /// player's own hospital again.
    /// </summary>
    public void ReturnToOwnHospital()
    {
        if (GameStateManager.IsLoadingHospital)
        {
            return;
        }

        Hospital.ClearHospital();
        GameStateManager.IsVisitingHospital = false;
        InputManager.Instance.UpdateAllowedInput();
        UIController.Instance.ReturnToOwnHospital();

        AnalyticsManager.HospitalLoadingStarted("ReturnToOwnHospital");

        StartHospital();
    }
}
