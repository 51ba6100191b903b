/*
 * Drives the settings panel, language switching, focus reminders and the rating and feedback path
 * on a started game after a local login, mostly through the game's own UI controller methods with
 * the frames run in between. It also checks the localization dictionaries directly. Field reads
 * private panel parts by reflection, and OpenSettings presses the settings button before returning
 * the controller that handled the press. Tests that change process-wide state (an environment
 * variable, a log handler) undo it in finally blocks, so later tests in the same process start
 * without it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingsTests : GameTest
{
    /// <summary>
    /// GetField with NonPublic and Instance finds only fields on the runtime type itself, not
    /// private fields of a base class. A wrong name makes GetValue throw on the null FieldInfo, and
    /// a wrong T makes the cast throw.
    /// </summary>
    static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
    }

    static SettingsUIController OpenSettings()
    {
        SettingsUIController.Instance.SettingsButtonClicked();
        return SettingsUIController.Instance;
    }

    [Fact]
    public void TheSettingsTogglesShowTheirStateAndPersistAcrossARestart()
    {
        StartGame();
        LocalLogin();
        var settings = OpenSettings();
        Assert.Equal("Settings", settings.TitleLabel.text);
        Assert.Equal("Music: On", settings.MusicInfoLabel.text);
        // The debug buttons show in the editor only.
        Assert.NotEmpty(settings.DebugButtons);
        Assert.All(settings.DebugButtons, b => Assert.False(b.activeSelf));

        // Each toggle flips one setting and rewrites its label at once, with no frame run, so the
        // asserts just below see the new text.
        settings.ToggleMusicButtonClicked();
        settings.ToggleSoundButtonClicked();
        settings.ToggleTipsButtonClicked();
        Assert.Equal("Music: Off", settings.MusicInfoLabel.text);
        Assert.Equal("Sound effects: Off", settings.SoundFxInfoLabel.text);
        Assert.Equal("Tips: Off", settings.TipsEnabledLabel.text);

        // The static AudioManager and tip flags checked after the restart and a second login can
        // only hold these values if the choices were stored and read back on start.
        Restart();
        LocalLogin();
        Assert.True(AudioManager.MusicMuted);
        Assert.True(AudioManager.SoundFxMuted);
        Assert.False(GeneralTipManager.TipsEnabled);
        Assert.Equal("Tips: Off", OpenSettings().TipsEnabledLabel.text);
    }

    [Fact]
    public void InTheEditorTheSettingsShowTheirDebugButtonsAndLoadTheFullHospital()
    {
        // This must be set before StartGame, because the game reads it while starting.
        System.Environment.SetEnvironmentVariable("UNITY_EDITOR", "1");
        // The resources load once a process: this one starts as the editor, which loads the full layout too.
        typeof(ResourcesManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        try
        {
            StartGame();
            LocalLogin();
            TutorialManager.Instance.SkipAllTutorials();
            var settings = OpenSettings();
            Assert.NotEmpty(settings.DebugButtons);
            Assert.All(settings.DebugButtons, b => Assert.True(b.activeSelf));

            settings.LoadFullHospitalButtonClicked();
            // This polls one frame at a time, up to 200 frames, so a load that never finishes
            // fails the assert instead of hanging the test.
            for (int i = 0; i < 200 && !GameStateManager.HospitalLoadedSuccessfully; i++) Frames(1);
            Assert.True(GameStateManager.HospitalLoadedSuccessfully);
            // Every room type, each built where the layout put it.
            var types = System.Enum.GetValues(typeof(RoomType)).Cast<RoomType>().Where(t => RoomDefinition.GetRoomDefinition(t) != null);
            // Both sides are sorted, so build order does not matter. A type placed twice, or one
            // missing, makes the sequences differ: for example, a definition list of three types
            // against four placed rooms fails.
            Assert.Equal(types.OrderBy(t => t), RoomManager.PlacedRooms.Select(r => r.RoomType).OrderBy(t => t));
            // No construction site left means every room of the layout was finished, not just
            // started.
            Assert.Empty(RoomManager.ConstructionSites);
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("UNITY_EDITOR", null);
        }
    }

    [Fact]
    public void ALanguageButtonReloadsTheGameInThatLanguage()
    {
        StartGame();
        LocalLogin();
        OpenSettings();
        Frames(1);
        // Passing true includes inactive objects. Single fails if the panel holds no German button
        // or more than one.
        var german = Object.FindObjectsOfType<LanguageSelectButton>(true).Single(b => b.ButtonLanguage == LanguageType.German);
        Assert.Equal("German", german.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);

        german.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Program.Run(2f);
        // The language change goes back through the login scene, so a second local login is needed
        // before the game scene is there again.
        Assert.Equal(SceneController.LoginSceneName, SceneManager.GetActiveScene().name);
        LocalLogin();
        Assert.Equal(LanguageType.German, LocalizationManager.CurrentLanguage);
        Assert.Equal("de", PlayerPrefsManager.GetLanguage());
        var settings = OpenSettings();
        Assert.Equal("Einstellungen", settings.TitleLabel.text);
        Assert.Equal("Musik: An", settings.MusicInfoLabel.text);
    }

    [Fact]
    public void LosingFocusSchedulesRemindersAndRegainingItCancelsThem()
    {
        StartGame();
        LocalLogin();
        var log = new List<string>();
        // The handler collects only the message texts. It is removed in finally so that it never
        // outlives this test.
        Application.LogCallback record = (text, stack, type) => log.Add(text);
        Application.logMessageReceived += record;
        try
        {
            EngineLoop.SendToAll("OnApplicationFocus", false);
            Assert.Contains("Notification 1 in 86400s: Your hospital - Your patients need you! Come back to your hospital.", log);
            Assert.Contains("Notification 4 in 14400s: Your hospital - Your hospital has earned coins. Come and collect them!", log);
            // A text containing "@" would be a dictionary miss (GetText wraps unknown keys in @,
            // as the dictionary test shows), so each notification found its key.
            Assert.DoesNotContain(log, l => l.Contains("@"));

            // The log is cleared so that the cancel check sees only what regaining focus logged.
            log.Clear();
            EngineLoop.SendToAll("OnApplicationFocus", true);
            Assert.Contains("Notifications cancelled", log);
        }
        finally
        {
            Application.logMessageReceived -= record;
        }
    }

    [Fact]
    public void DecliningTheRatingAsksForFeedbackAndThanksForIt()
    {
        StartGame();
        LocalLogin();
        TutorialManager.Instance.SkipAllTutorials();
        // Before the experience the dialog is not offered; after 20000 experience it is, so the
        // offer depends on player progress.
        Assert.False(RateGameUIController.Instance.TryShowDialog());
        PlayerProfile.CurrentPlayer.ReceiveExp(20000);
        Assert.True(RateGameUIController.Instance.TryShowDialog());
        Assert.Equal("Enjoying the game?", GenericOptionDialog.Instance.TitleText.text);

        GenericOptionDialog.Instance.OnCancelClick();
        var feedback = UIController.Instance.FeedbackDialog;
        Assert.True(feedback.IsVisible());
        Frames(1);
        // The field name is looked up exactly as the panel declares it.
        Assert.Equal("Tell us what we could do better.", Field<TMPro.TextMeshProUGUI>(feedback, "FeebackInfoText").text);

        Field<TMPro.TMP_InputField>(feedback, "FeedbackInputField").text = "More rooms please";
        feedback.OnConfirmButtonClick();
        Assert.Equal("Thank you for your feedback!", UIController.Instance.GeneralInfoMessage.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text);
        Frames(1);
        Assert.False(feedback.IsVisible());
        // Once feedback is sent, the rating dialog is not offered again, even though the player's
        // experience is unchanged.
        Assert.False(RateGameUIController.Instance.TryShowDialog());
    }

    [Fact]
    public void DictionariesAnswerKeysMarkMissingOnesAndSwitchWithTheLanguage()
    {
        Assert.True(LocalizationManager.LoadLanguage(LanguageType.English));
        Assert.Equal("Music", LocalizationManager.GetText("SETTINGS_UI_MUSIC_TEXT"));
        Assert.Equal("Your hospital", LocalizationManager.GetText("NOTIFICATIONS_DREAMHOSPITAL_HEADLINE"));
        // A missing key comes back as the key between two @ signs, not as an empty string or an
        // exception.
        Assert.Equal("@NO_SUCH_KEY@", LocalizationManager.GetText("NO_SUCH_KEY"));
        Assert.Equal("Skyscraper is built and ready.", string.Format(LocalizationManager.GetText("NOTIFICATIONS_BUILDINGFINISHED_TEXT"), "Skyscraper"));

        Assert.True(LocalizationManager.LoadLanguage(LanguageType.French));
        Assert.Equal("Musique", LocalizationManager.GetText("SETTINGS_UI_MUSIC_TEXT"));
        // The French dictionary lacks this key and gives the marker, so there is no fallback to
        // English text.
        Assert.Equal("@NOTIFICATIONS_DREAMHOSPITAL_HEADLINE@", LocalizationManager.GetText("NOTIFICATIONS_DREAMHOSPITAL_HEADLINE"));
        Assert.Equal("fr", LocalizationManager.GetCurrentLanguageCode());

        LocalizationManager.LoadSavedLanguage();
        Assert.Equal("Musique", LocalizationManager.GetText("SETTINGS_UI_MUSIC_TEXT"));
        // The dictionary is static, so switching back leaves English loaded for whatever runs next
        // in the process.
        Assert.True(LocalizationManager.LoadLanguage(LanguageType.English));
    }
}
