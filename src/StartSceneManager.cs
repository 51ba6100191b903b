/*
 * Runs once at startup: it starts the games service, sets crash-report keys and requests IDFA. It
 * then decides whether to instantiate the analytics prefab, records the current version as the
 * last started one, and loads the login scene.
 */
using UnityEngine;

public class StartSceneManager : MonoBehaviour
{
    public GameObject AlleTroAnalyticsPrefab;

    public void Start()
    {
        PlayGamesManager.StartPlayGameService();

        CrashManager.LogCrashlytics("StartSceneManager Start");

        InitCrashHandling();
        CrashManager.LogCrashlytics("Requesting IDFA");
        AppUtil.RequestIDFA();


        CrashManager.LogCrashlytics("Checking if LCA should be created...");

        if (ShouldCreateLCA())
        {
            CreateLCA();
        }
        else
        {
            CrashManager.LogCrashlytics("Skipping LCA creation!");
        }

        // Recorded after ShouldCreateLCA, so the version check always compares against the
        // previous start.
        PlayerPrefsManager.SetLastGameStartVersion();

        CrashManager.LogCrashlytics("StartSceneManager done, loading login scene....");
        LoadLogin();
    }
    private void InitCrashHandling()
    {
        CrashManager.ClearCrashlyticsKeys();
        CrashManager.SetDefaultDeviceId(ServerSettings.GetDeviceId());

        // A stored player checksum marks a returning player.
        bool isReturningPlayer = PlayerPrefsManager.GetSavedPlayerChecksum() != null;
        CrashManager.SetCrashlyticsKey("is_returning", isReturningPlayer.ToString());
    }

    private void LoadLogin()
    {
        SceneController.LoadLogin();
    }

    /// <summary>
    /// Returns true on first launch, or when the bundle code exceeds the last started version (for
    /// example, last 41 and now 42). Otherwise it returns the success flag that GameLoopController
    /// sets after a hospital load finds the analytics instance.
    /// </summary>
    private bool ShouldCreateLCA()
    {
        if (!PlayerPrefsManager.IsLCAFirstLaunchComplete())
        {
            // new device, no lca yet
            return true;
        }
        else
        {
            int lastGameStartVersion = PlayerPrefsManager.GetLastGameStartVersion();
            if (AppUtil.GetAppBundleCode() > lastGameStartVersion)
            {
                // app was updated
                return true;
            }
        }

        bool lcaLoadingSuccessful = PlayerPrefsManager.IsLCALoadingSuccessful();
        return lcaLoadingSuccessful;
    }

    private void CreateLCA()
    {
        PlayerPrefsManager.SetLCAFirstLaunchComplete(true);
        // The success flag starts false and is set true only by a later hospital load that finds
        // the instance.
        PlayerPrefsManager.SetLCALoadingSuccessful(false);

        CrashManager.LogCrashlytics("Creating LCA prefab...");

        if (AlleTroAnalyticsPrefab != null)
        {
            GameObject.Instantiate(AlleTroAnalyticsPrefab);
        }
    }
}
