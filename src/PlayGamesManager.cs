using System;
using UnityEngine;

/// <summary>
/// Sign-in to the platform's game service through Social.localUser; on a player without the service
/// the sign-in fails and the game goes on unsigned.
/// </summary>
public static class PlayGamesManager
{
    /// <summary>
    /// A Google id that SettingsUIController sets in the editor in place of a real sign-in.
    /// </summary>
    public static string TestId;

    private static bool serviceStarted = false;

    public static void StartPlayGameService()
    {
        serviceStarted = true;
    }

    public static bool IsSignedIn()
    {
        return serviceStarted && Social.localUser.authenticated;
    }

    /// <summary>
    /// callback runs once the attempt ends either way, then onSuccess or onFailure.
    /// </summary>
    public static void SignIn(Action callback, Action onSuccess = null, Action onFailure = null)
    {
        if (!serviceStarted)
        {
            StartPlayGameService();
        }

        Social.localUser.Authenticate(success =>
        {
            callback?.Invoke();
            if (success)
                onSuccess?.Invoke();
            else
                onFailure?.Invoke();
        });
    }

    public static void SignOut()
    {
        serviceStarted = false;
    }

    public static void ShowAchievementsUI()
    {
        if (IsSignedIn())
            Social.ShowAchievementsUI();
        else
            Debug.Log("Achievements need a signed-in player");
    }
}
