/*
 * Wraps PlayerPrefs in typed getters and setters over fixed key strings. Text values go through
 * SetOrDelete and GetOrNull, so null means the key is absent, and flags are stored as the ints 1
 * and 0 by SetBool and GetBool. The local save spans five keys, with the player's checksum written
 * beside its JSON, but LocalSaveExists asks only for the player and the hospital. ClearLocalSave
 * and SetLastGameStartVersion are the only methods that call Commit themselves; every other write
 * waits for a caller to commit.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Every key the game keeps in PlayerPrefs: the local save (player, hospital, lifetime stats and the
/// logout time), settings, and the flags of dialogs and tutorials already shown. Nothing is written to
/// disk until Commit.
/// </summary>
public static class PlayerPrefsManager
{
    /// <summary>
    /// Public so callers can pass them to SetIsInfoDialogShown and GetIsInfoDialogShown; each
    /// string is the PlayerPrefs key itself, so changing one loses the flag already stored under
    /// it.
    /// </summary>
    public const string RepInfoDialogShownKey = "RepInfoDialogShown";
    public const string GiftInfoDialogShownKey = "GiftInfoDialogShown";
    public const string AlertInfoDialogShownKey = "AlertInfoDialogShown";
    public const string DecorPropsInfoDialogShownKey = "DecorPropsInfoDialogShown";
    public const string BinPropsInfoDialogShownKey = "BinPropsInfoDialogShown";
    public const string PaintShopDialogShownKey = "PaintShopDialogShown";
    public const string GlobalBoosterInfoDialogShownKey = "GlobalBoosterInfoDialogShown";

    /// <summary>
    /// The strings are the stored key names; renaming one leaves existing data under the old name,
    /// where these methods no longer find it.
    /// </summary>
    private const string SavedPlayerKey = "SavedPlayer";
    private const string SavedPlayerChecksumKey = "SavedPlayerChecksum";
    private const string SavedHospitalKey = "SavedHospital";
    private const string SavedLifetimeStatsKey = "SavedLifetimeStats";
    private const string LocalLogoutTimestampKey = "LocalLogoutTimestamp";
    private const string MusicMuteKey = "MusicMute";
    private const string BackgroundNoiseMuteKey = "BackgroundNoiseMute";
    private const string LanguageKey = "Language";
    private const string ShowGeneralTipsKey = "ShowGeneralTips";
    private const string VipTutorialCompletedKey = "VipTutorialCompleted";
    private const string BeautyTutorialCompletedKey = "BeautyTutorialCompleted";
    private const string PlayerHidRatingDialogKey = "PlayerHidRatingDialog";
    private const string PlayerRatedGameKey = "PlayerRatedGame";
    private const string RatingDialogNextShowTimeKey = "RatingDialogNextShowTime";
    private const string TimesGoogleLoginShownKey = "TimesGoogleLoginShown";
    private const string WasLoggedInToGoogleKey = "WasLoggedInToGoogle";
    private const string LastGameStartVersionKey = "LastGameStartVersion";
    private const string LCAFirstLaunchCompleteKey = "LCAFirstLaunchComplete";
    private const string LCALoadingSuccessfulKey = "LCALoadingSuccessful";

    public static void Commit()
    {
        // PlayerPrefs.Save writes the changes made by the setters to disk.
        PlayerPrefs.Save();
    }

    #region Local save

    /// <summary>
    /// The player is saved with a checksum of its JSON, so LoginController.VerifyLocalSave can tell an
    /// edited save from the one written here.
    /// </summary>
    public static void SetSavedPlayer(string playerJson)
    {
        // A null player deletes both the JSON and its checksum, so no stale checksum stays behind.
        SetOrDelete(SavedPlayerKey, playerJson);
        // The checksum is computed over the exact string stored, so a later change to the stored
        // JSON no longer matches it.
        SetOrDelete(SavedPlayerChecksumKey, playerJson == null ? null : CalculatePlayerChecksum(playerJson));
    }

    public static string GetSavedPlayer()
    {
        return GetOrNull(SavedPlayerKey);
    }

    public static string GetSavedPlayerChecksum()
    {
        return GetOrNull(SavedPlayerChecksumKey);
    }

    /// <summary>
    /// SHA-256 of the UTF-8 bytes as lowercase hex, so the 32 hash bytes give a 64-character
    /// string. A null argument throws from Encoding.UTF8.GetBytes, which SetSavedPlayer avoids by
    /// checking first.
    /// </summary>
    public static string CalculatePlayerChecksum(string playerJson)
    {
        using (var sha = SHA256.Create())
        {
            byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(playerJson));
            var builder = new StringBuilder(hash.Length * 2);
            // x2 pads each byte to two digits, e.g. 10 becomes 0a, so every byte takes exactly two
            // characters.
            foreach (byte b in hash)
                builder.Append(b.ToString("x2"));
            return builder.ToString();
        }
    }

    public static void SetSavedHospital(string hospitalJson)
    {
        SetOrDelete(SavedHospitalKey, hospitalJson);
    }

    public static string GetSavedHospital()
    {
        return GetOrNull(SavedHospitalKey);
    }

    public static void SetSavedLifetimeStats(string statsJson)
    {
        SetOrDelete(SavedLifetimeStatsKey, statsJson);
    }

    public static string GetSavedLifetimeStats()
    {
        return GetOrNull(SavedLifetimeStatsKey);
    }

    public static void SetLocalLogoutTimestamp(string timestamp)
    {
        SetOrDelete(LocalLogoutTimestampKey, timestamp);
    }

    public static string GetLocalLogoutTimestamp()
    {
        return GetOrNull(LocalLogoutTimestampKey);
    }

    public static bool LocalSaveExists()
    {
        // The checksum, lifetime stats and logout time are not required; a save with only the
        // player and the hospital counts as existing.
        return PlayerPrefs.HasKey(SavedPlayerKey) && PlayerPrefs.HasKey(SavedHospitalKey);
    }

    /// <summary>
    /// Deletes all five save keys and commits at once instead of waiting for a caller.
    /// </summary>
    public static void ClearLocalSave()
    {
        PlayerPrefs.DeleteKey(SavedPlayerKey);
        PlayerPrefs.DeleteKey(SavedPlayerChecksumKey);
        PlayerPrefs.DeleteKey(SavedHospitalKey);
        PlayerPrefs.DeleteKey(SavedLifetimeStatsKey);
        PlayerPrefs.DeleteKey(LocalLogoutTimestampKey);
        Commit();
    }

    #endregion

    #region Settings

    /// <summary>
    /// AudioManager stores null to mute and "1" to unmute; with nothing stored the sound plays.
    /// </summary>
    public static void SetMusicMute(string value)
    {
        // Null is stored as an empty string rather than deleted; since that is not 1, the getter
        // then reports muted.
        PlayerPrefs.SetString(MusicMuteKey, value ?? string.Empty);
    }

    public static bool GetIsMusicMuted()
    {
        // A missing key reads as 1, meaning not muted; any other stored value, including an empty
        // string, reads as muted.
        return PlayerPrefs.GetString(MusicMuteKey, "1") != "1";
    }

    public static void SetBackgroundNoiseMute(string value)
    {
        PlayerPrefs.SetString(BackgroundNoiseMuteKey, value ?? string.Empty);
    }

    public static bool GetIsBackgroundNoiseMuted()
    {
        return PlayerPrefs.GetString(BackgroundNoiseMuteKey, "1") != "1";
    }

    public static void SetLanguage(string code)
    {
        SetOrDelete(LanguageKey, code);
    }

    public static string GetLanguage()
    {
        // Null when no language was set or when it was set to null.
        return GetOrNull(LanguageKey);
    }

    public static void SetShowGeneralTips(bool show)
    {
        SetBool(ShowGeneralTipsKey, show);
    }

    public static bool GetShowGeneralTips()
    {
        // Tips show until they are switched off.
        return GetBool(ShowGeneralTipsKey, true);
    }

    #endregion

    #region Dialogs and tutorials

    public static void SetIsInfoDialogShown(string key, bool shown)
    {
        // Any key string works; the value is stored as an int flag under it.
        SetBool(key, shown);
    }

    public static bool GetIsInfoDialogShown(string key)
    {
        return GetBool(key, false);
    }

    public static void SetIsVipTutorialCompleted(bool completed)
    {
        SetBool(VipTutorialCompletedKey, completed);
    }

    public static bool GetIsVipTutorialCompleted()
    {
        return GetBool(VipTutorialCompletedKey, false);
    }

    public static void SetIsBeautyTutorialCompleted(bool completed)
    {
        SetBool(BeautyTutorialCompletedKey, completed);
    }

    public static bool GetIsBeautyTutorialCompleted()
    {
        return GetBool(BeautyTutorialCompletedKey, false);
    }

    public static void SetHasPlayerHidRatingDialog(bool hid)
    {
        SetBool(PlayerHidRatingDialogKey, hid);
    }

    public static bool GetHasPlayerHidRatingDialog()
    {
        return GetBool(PlayerHidRatingDialogKey, false);
    }

    public static void SetHasPlayerRatedGame(bool rated)
    {
        SetBool(PlayerRatedGameKey, rated);
    }

    public static bool GetHasPlayerRatedGame()
    {
        return GetBool(PlayerRatedGameKey, false);
    }

    /// <summary>
    /// A Unix timestamp; 0 when none was set, so the timer has already run out.
    /// </summary>
    public static void SetRatingDialogNextShownTime(long timestamp)
    {
        // Kept as a string because a long does not fit PlayerPrefs' int storage.
        PlayerPrefs.SetString(RatingDialogNextShowTimeKey, timestamp.ToString());
    }

    public static long GetRatingDialogNextShowTime()
    {
        long timestamp;
        // A missing or unparsable value reads as 0.
        return long.TryParse(PlayerPrefs.GetString(RatingDialogNextShowTimeKey, "0"), out timestamp) ? timestamp : 0;
    }

    #endregion

    #region Start-up

    public static void SetTimesGoogleLoginShown(int times)
    {
        PlayerPrefs.SetInt(TimesGoogleLoginShownKey, times);
    }

    public static int GetTimesGoogleLoginShown()
    {
        return PlayerPrefs.GetInt(TimesGoogleLoginShownKey, 0);
    }

    public static bool GetWasLoggedInToGoogle()
    {
        return GetBool(WasLoggedInToGoogleKey, false);
    }

    /// <summary>
    /// Stores the bundle code of this build as the last one started.
    /// </summary>
    public static void SetLastGameStartVersion()
    {
        // Commits at once, so the bundle code is on disk even if no later Commit happens.
        PlayerPrefs.SetInt(LastGameStartVersionKey, AppUtil.GetAppBundleCode());
        Commit();
    }

    public static int GetLastGameStartVersion()
    {
        // 0 means no start was ever recorded.
        return PlayerPrefs.GetInt(LastGameStartVersionKey, 0);
    }

    public static void SetLCAFirstLaunchComplete(bool complete)
    {
        SetBool(LCAFirstLaunchCompleteKey, complete);
    }

    public static bool IsLCAFirstLaunchComplete()
    {
        return GetBool(LCAFirstLaunchCompleteKey, false);
    }

    public static void SetLCALoadingSuccessful(bool successful)
    {
        SetBool(LCALoadingSuccessfulKey, successful);
    }

    public static bool IsLCALoadingSuccessful()
    {
        return GetBool(LCALoadingSuccessfulKey, false);
    }

    #endregion

    /// <summary>
    /// Null deletes the key, so GetOrNull and HasKey see it as absent; an empty string is stored as
    /// a real value.
    /// </summary>
    private static void SetOrDelete(string key, string value)
    {
        if (value == null)
            PlayerPrefs.DeleteKey(key);
        else
            PlayerPrefs.SetString(key, value);
    }

    private static string GetOrNull(string key)
    {
        // HasKey is checked first because GetString returns an empty string for a missing key,
        // which could not be told from a stored empty string.
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    private static bool GetBool(string key, bool defaultValue)
    {
        // For a missing key the default becomes 1 or 0; any stored int other than 1 reads as
        // false.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }
}
