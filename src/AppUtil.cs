using UnityEngine;

/// <summary>
/// Facts about the installed app: its version, identifiers and the platform it runs on.
/// </summary>
public static class AppUtil
{
    public enum ClientType { Unknown = 0, Android = 1, Ios = 2, Standalone = 3 }

    /// <summary>
    /// The version code of this build: saves written by it need none of HospitalContainer's migrations
    /// (the newest is for version 52).
    /// </summary>
    private const int BundleCode = 52;

    private static string advertisingId = string.Empty;

    public static int GetAppBundleCode()
    {
        return BundleCode;
    }

    public static string GetGameVersionCode()
    {
        return Application.version + " (" + BundleCode + ")";
    }

    public static string GetAppIdentifier()
    {
        return Application.identifier;
    }

    public static ClientType GetClientType()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return ClientType.Android;
            case RuntimePlatform.IPhonePlayer:
                return ClientType.Ios;
            case RuntimePlatform.LinuxPlayer:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.OSXPlayer:
                return ClientType.Standalone;
            default:
                return ClientType.Unknown;
        }
    }

    /// <summary>
    /// The store's licence key for receipt validation; this build carries none.
    /// </summary>
    public static string GetPublicKey()
    {
        return string.Empty;
    }

    public static string GetAppAdvertisingId()
    {
        return advertisingId;
    }

    /// <summary>
    /// Asks the platform for the advertising identifier; a player without one keeps it empty.
    /// </summary>
    public static void RequestIDFA()
    {
        if (GetClientType() != ClientType.Ios && GetClientType() != ClientType.Android)
        {
            Debug.Log("No advertising identifier on this platform");
        }
    }
}
