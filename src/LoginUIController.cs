/*
 * Runs the login screen: it opens the server socket, responds to server outcomes by showing a
 * dialog and setting a retry countdown, and starts loading the game scene once the user's data has
 * been fetched. FixedUpdate drives everything. It localizes the loading text once the language is
 * ready, pauses the rest while an advisor dialog is visible, counts down to the next automatic
 * connection, starts the hospital load, and advances LoginController by one step. Start resets the
 * login state and publishes the static Instance before any of this runs.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class LoginUIController : MonoBehaviour
{
    private static LoginUIController instance;
    public static LoginUIController Instance => instance;
    
    public GameObject DebugUIElements;
    public TextMeshProUGUI LoadingText;

    /// <summary>
    /// Set once the loading label has been localized, after which UpdateLoadingText stops being
    /// called.
    /// </summary>
    private bool loadingTextLocalized = false;

    /// <summary>
    /// The first reset click sets this flag; the second click performs the reset and clears it.
    /// </summary>
    private bool confirmReset = false;
    /// <summary>
    /// True from opening the socket until the first failure report, so FailedToConnect shows its
    /// dialog only once per attempt.
    /// </summary>
    private bool attemptingToConnect = false;
    /// <summary>
    /// Seconds until the next automatic connection attempt; zero or less means no attempt is
    /// pending. Failure handlers set it to 5 or 10.
    /// </summary>
    private float nextAutoConnectTime = 0.0f;

    /// <summary>
    /// Static, so it belongs to no single controller instance. InitGameState clears it on Start.
    /// </summary>
    private static bool hospitalDataFetched = false;

    private Coroutine loadingCoroutine = null;

    private void Start()
    {
	    CrashManager.LogCrashlytics("LoginUIController start...");
	    
	    InitGameState();
        InitUIElements();
    }

    private void InitGameState()
    {
	    LoginController.InitLoginState();
	    
        instance = this;
        loadingCoroutine = null;
        confirmReset = false;
        hospitalDataFetched = false;
        loadingTextLocalized = false;
    }

    private void InitUIElements()
    {
        // Debug buttons appear only when auto login is off. With auto login on, the socket is
        // opened immediately instead.
        DebugUIElements.SetActive(!GalvoviaSettings.AutoLogin);

        if (GalvoviaSettings.AutoLogin)
        {
            OpenServerSocket();
        }
    }

    private void FixedUpdate()
	{
		if (!loadingTextLocalized)
			UpdateLoadingText();

		// While the dialog is visible, the countdown, the scene load and the login step are all
		// paused, so a retry can only start after the dialog closes.
		if (InfoDialogShown()) return;

		if (nextAutoConnectTime > 0.0f)
		{
			nextAutoConnectTime -= Time.deltaTime;

			if (nextAutoConnectTime <= 0.0f && LoginController.FinishedInitLoginState)
			{
				OpenServerSocket();
			}
			else if (nextAutoConnectTime <= 0.0f)
			{
				// Connecting waits for LoginController to finish initializing. If the 5 second
				// countdown expires before that, the timer is parked at Mathf.Epsilon, which is
				// still above zero, so the next step subtracts deltaTime again and checks once
				// more.
				nextAutoConnectTime = Mathf.Epsilon;
			}
		}

		if (ShouldStartLoadingHospital())
		{
			// Reached on every step once the data is fetched. StartLoadingHospital ignores every
			// call after the first one that starts a coroutine.
			StartLoadingHospital();
		}


		LoginController.UpdateStep();
	}

    private bool ShouldStartLoadingHospital()
    {
        return hospitalDataFetched;
    }

    /// <summary>
    /// When we reach this function, all the user's data is fetched 
    /// and we can start to load the Hospital scene
    /// </summary>
    public void HospitalDataFetched()
    {
        hospitalDataFetched = true;
    }

    private void OpenServerSocket()
    {
        attemptingToConnect = true;

        // If the socket is already open, reconnecting is skipped and the login request is sent
        // directly through ServerSocketOpened.
        if (!WebSocketCommunicator.Instance.IsSocketDead)
        {
            ServerSocketOpened();
        }
        else
        {
            WebSocketCommunicator.Instance.ConnectToServer();
        }
    }

    public void ServerSocketOpened()
    {
	    CrashManager.LogCrashlytics("Server socket opened");
	    
		LoginController.ServerSocketOpenedAtLeastOnce = true;

        // Passes false here. ActiveSessionExists passes true after the user confirms its dialog.
        WebSocketCommunicator.Instance.RequestLogin(false);
    }

    public void ServerMaintenance()
    {
        string message = LocalizationManager.GetText("SYSTEM_SERVERMAINTENANCE_TEXT");
        GenericAdvisorDialog.Instance.ShowDialog(message,
                                                 LocalizationManager.GetText("CONFIRMATION_OK"), 
                                                 null, 
                                                 GenericAdvisorDialog.SmileType.Serious, 
                                                 true);

        // Because the countdown is frozen while the dialog shows, the automatic retry happens five
        // seconds after the dialog is closed.
        nextAutoConnectTime = 5.0f;
        attemptingToConnect = false;

        LoginController.ShouldReportLoginSceneError = false;
    }

    public void FailedToConnect()
    {
        // Ignored unless an attempt is in progress, so several failure reports for one attempt
        // produce a single dialog.
        if (attemptingToConnect)
        {
            string message = LocalizationManager.GetText("SYSTEM_CANTCONNECT_TEXT");
            GenericAdvisorDialog.Instance.ShowDialog(message,
                                                     LocalizationManager.GetText("CONFIRMATION_OK"), 
                                                     null, 
                                                     GenericAdvisorDialog.SmileType.Serious, 
                                                     true);

            nextAutoConnectTime = 5.0f;
            attemptingToConnect = false;
        }
    }

    /// <summary>
    /// Shows the maintenance text and sets the same five second retry as ServerMaintenance, but
    /// leaves ShouldReportLoginSceneError unchanged.
    /// </summary>
    public void FailedToRegister()
    {
        string message = LocalizationManager.GetText("SYSTEM_SERVERMAINTENANCE_TEXT");
        GenericAdvisorDialog.Instance.ShowDialog(message,
                                                 LocalizationManager.GetText("CONFIRMATION_OK"), 
                                                 null, 
                                                 GenericAdvisorDialog.SmileType.Serious, 
                                                 true);
        nextAutoConnectTime = 5.0f;
        attemptingToConnect = false;
    }

    public void GameShouldUpdate()
    {
        string message = LocalizationManager.GetText("SYSTEM_UPDATEAVAILABLE_TEXT");
        GenericAdvisorDialog.Instance.ShowDialog(message,
                                                 LocalizationManager.GetText("CONFIRMATION_OK"), 
                                                 null, 
                                                 GenericAdvisorDialog.SmileType.Shocked, 
                                                 true);

        attemptingToConnect = false;
        nextAutoConnectTime = 5.0f;

        LoginController.ShouldReportLoginSceneError = false;
    }

    public void ActiveSessionExists()
    {
        string message = LocalizationManager.GetText("SYSTEM_DIFFERENTDEVICE_TEXT");

        // Confirming repeats the login request with true and closes the dialog. Meanwhile, a ten
        // second automatic retry is set below.
        System.Action confirmAction = () =>
        {
            WebSocketCommunicator.Instance.RequestLogin(true);
            GenericAdvisorDialog.Instance.ToggleVisibility(false);
        };

        GenericAdvisorDialog.Instance.ShowDialog(message,
                                                 LocalizationManager.GetText("CONFIRMATION_OK"), 
                                                 confirmAction, 
                                                 GenericAdvisorDialog.SmileType.Smile, 
                                                 true);

        attemptingToConnect = false;
        nextAutoConnectTime = 10.0f;

        LoginController.ShouldReportLoginSceneError = false;
    }

    public void LocalLoginButtonClicked()
    {
        // Clears any loaded server state before the local save, if one exists, is loaded. The
        // socket is then closed, and HospitalDataFetched lets the next FixedUpdate start the scene
        // load.
        Hospital.DataContainer = null;
        PlayerProfile.CurrentPlayer = null;
    
        if (PlayerPrefsManager.LocalSaveExists())
        {
	        LoginController.LoadHospitalFromLoginResponse(null, true);
        }    

        GameStateManager.LocalPlay = true;
    
        WebSocketCommunicator.Instance.CloseSocket();
    
        HospitalDataFetched();
    }

    public void LocalResetButtonClicked()
    {
        if (!PlayerPrefsManager.LocalSaveExists())
        {
            return;
        }

        // Requires two clicks; with no local save, neither click has any effect.
        if (!confirmReset)
        {
            confirmReset = true;
        }
        else
        {
            PlayerPrefsManager.ClearLocalSave();
            Hospital.DataContainer = null;
            PlayerProfile.CurrentPlayer = null;

            confirmReset = false;
        }
    }

    public void LoginToServerButtonClicked()
    {
        // The server choice is set before the socket is opened.
        ServerSettings.UsingProductionServer = true;
        OpenServerSocket();
    }
    
    public void LoginToTestingServerButtonClicked()
    {
        ServerSettings.UsingProductionServer = false;
        OpenServerSocket();
    }

    public void StartLoadingHospital()
    {
	    // loadingCoroutine is only reset to null in InitGameState, so after Start only the first
	    // call starts a load.
	    if (loadingCoroutine != null) return;
	    
	    loadingCoroutine = StartCoroutine(HospitalLoadingRoutine());
    }
    
    private IEnumerator HospitalLoadingRoutine()
    {
	    CrashManager.LogCrashlytics("Hospital (game scene) loading routine started....");
	    
	    LoginController.GameSceneIsLoading = true;
	    AsyncOperation loading = SceneController.LoadHospitalSceneFromLogin();

	    // Checks the async scene load once a second; the routine ends when the load reports done.
	    while (!loading.isDone)
	    {
		    yield return new WaitForSeconds(1.0f);
	    }
    }

    private bool InfoDialogShown()
    {
        return GenericAdvisorDialog.Instance.IsVisible();
    }

    /// <summary>
    /// Update the loading text while the login is in the loading screen.
    /// </summary>
    private void UpdateLoadingText()
    {
        // Returns until the language data is loaded, and FixedUpdate tries again each step. If
        // LoadingText is unassigned the flag stays false, so the check keeps repeating.
        if (!LocalizationManager.IsLanguageLoaded()) return;

        if (LoadingText != null)
        {
            LoadingText.text = LocalizationManager.GetText("SYSTEM_LOADING_TEXT");
            LoadingText.gameObject.SetActive(true);

            loadingTextLocalized = true;
        }

    }
}
