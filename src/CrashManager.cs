/*
 * Wraps Fabric Crashlytics: it sets the user identifier, attaches player state as key values to
 * custom exception reports, and gates log messages. A device id serves as the identifier only
 * until SetPlayerId runs; after that, the static playerIdSet flag blocks it. Testing mode
 * suppresses identifiers, and testing or the editor suppresses log messages, while custom
 * exceptions and explicit keys are recorded regardless.
 */
using UnityEngine;
using Fabric.Crashlytics;

public class CrashManager
{
    public const string InvalidPurchaseExc = "InvalidPurchase";
    public const string BadAnimationStateExc = "BadAnimationState";
    public const string StaffRestExc = "StaffRest";
    public const string FirstTutorialExc = "FirstTutorial";
    public const string SecondTutorialExc = "SecondTutorial";
    public const string HandymanTutorialExc = "HandymanTutorial";
    public const string GiveCuresTutorialExc = "GiveCuresTutorialExc";
    public const string ManualCureTutorialExc = "ManualCuretutorial";
    public const string VipTutorialExc = "VipTutorial";
    public const string PublishFbScoreExc = "PublishFbScore";
    public const string BlockedPropExc = "BlockedProp";
    public const string AnalyticsLifetimeStatsExc = "LifetimeStats";
    public const string HospitalLoadingExc = "HospitalLoading";
    public const string AppExc = "Application";

    // keys
    public const string SocketOpenedKey = "server_socket_open";
    public const string HospitalRetrievedKey = "hospital_retrieved";
    public const string GameSceneLoadingKey = "game_scene_loading";
    public const string LoginSceneTime = "login_scene_time_spent";
    public const string IsReturningUser = "is_returning";

    /// <summary>
    /// Once true it stays true for the process, so a later default device id never replaces a
    /// player id.
    /// </summary>
    static bool playerIdSet = false;
    public static void SetDefaultDeviceId(string deviceId)
    {
        if (playerIdSet) { return; }

        SetCrashlyticsPlayerId(deviceId);
    }

    public static void SetPlayerId(string playerId)
    {
        playerIdSet = true;

        if (!GalvoviaSettings.IsTesting)
        {
            SetCrashlyticsPlayerId(playerId);
        }
    }

    /// <summary>
    /// Every identifier change passes through here, so testing mode never sets one.
    /// </summary>
    private static void SetCrashlyticsPlayerId(string playerId)
    {
        if (GalvoviaSettings.IsTesting) { return; }

        Crashlytics.SetUserIdentifier(playerId);
    }

    /// <summary>
    /// Refreshes the player key values first so the report carries the state at the moment of the
    /// call, then attaches the Unity stack trace of the caller.
    /// </summary>
    public static void LogException(string excName, string reason)
    {
        SetCrashlyticKeys();

        var trace = StackTraceUtility.ExtractStackTrace();

        Crashlytics.RecordCustomException(excName, reason, trace);
    }

    private static void SetCrashlyticKeys()
    {
        // Player keys are written only when a profile exists, and are otherwise left as previously
        // set; lca_initialized is written on every call.
        if (PlayerProfile.CurrentPlayer != null)
        {
            Crashlytics.SetKeyValue("user_level", PlayerProfile.CurrentPlayer.Level.ToString());
            Crashlytics.SetKeyValue("experience", PlayerProfile.CurrentPlayer.Experience.ToString());
            Crashlytics.SetKeyValue("reputation", PlayerProfile.CurrentPlayer.Reputation.ToString());
            Crashlytics.SetKeyValue("money", PlayerProfile.CurrentPlayer.Money.ToString());
            Crashlytics.SetKeyValue("premium_money", PlayerProfile.CurrentPlayer.PremiumMoney.ToString());
        }

        Crashlytics.SetKeyValue("lca_initialized", PlayerPrefsManager.IsLCALoadingSuccessful().ToString());
    }

    public static void ClearCrashlyticsKeys()
    {
        // Writes null values to the four loading-progress keys.
        Crashlytics.SetKeyValue(GameSceneLoadingKey, null);
        Crashlytics.SetKeyValue(HospitalRetrievedKey, null);
        Crashlytics.SetKeyValue(SocketOpenedKey, null);
        Crashlytics.SetKeyValue(LoginSceneTime, null);
    }

    public static void SetCrashlyticsKey(string key, string value)
    {
        Crashlytics.SetKeyValue(key, value);
    }

    public static void LogCrashlytics(string message)
    {
        // Log lines are skipped in the editor and during testing.
        if (!GalvoviaSettings.IsTesting && !Application.isEditor)
        {
            Crashlytics.Log(message);
        }
    }

}
