/*
 * Tests that drive the game's screens through their controllers and then check the state this
 * leaves behind. Six of the tests begin with StartSkippingTutorials. The escape and tutorial-skip
 * tests start and log in by themselves, because they need the tutorials still in play. The lab
 * test loads its own scene. Game time moves only through Program.Run(seconds) and Frames(n), and
 * the assertions after those calls depend on that time having passed.
 */
using System.Linq;
using SIProcessor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The remaining screens: advisor alerts, tips, the patient library and
/// illness stats, beauty levels, the debug keys and the settings' cheat buttons.
/// </summary>
public class ScreensTests : GameTest
{
    static TutorialManager Tutorial { get { return TutorialManager.Instance; } }

    /// <summary>
    /// Starts the game, logs in locally, then skips the tutorials, so guided steps do not interfere
    /// with the screens under test.
    /// </summary>
    static void StartSkippingTutorials()
    {
        StartGame();
        LocalLogin();
        Tutorial.SkipAllTutorials();
    }

    [Fact]
    public void TheAlertsDrawerListsHospitalAlertsAndTheirRowsActAndDismiss()
    {
        StartSkippingTutorials();
        // Runs a little over a minute of game time, after which the test expects the starting
        // hospital to have a low-beauty alert.
        Program.Run(61f);
        Assert.NotNull(HospitalAlertManager.Instance.GetAlertOfType(HospitalAlertType.LowHospitalBeauty));

        var advisor = UIController.Instance.AdvisorUIController;
        advisor.ShowGeneralAlerts();
        Assert.True(advisor.AdvisorListDrawer.isVisible);
        Assert.True(GenericAdvisorDialog.Instance.IsVisible(), "the alerts info dialog shows on the first opening");
        // Other alerts (research unlocked, by the player's level) may be listed before it.
        var row = advisor.AlertListItems.First(i => i.gameObject.activeSelf && i.AlertName.text == LocalizationManager.GetText("HOSPITAL_ALERTS_LOWBEAUTY_NAME"));

        // The row's remove button dismisses the alert itself, so the alert manager no longer
        // returns it, not just the drawer.
        row.RemoveClicked();
        Assert.Null(HospitalAlertManager.Instance.GetAlertOfType(HospitalAlertType.LowHospitalBeauty));
        // The settings screen, once shown, leaves the alerts mode.
        Assert.Equal(UIDisplayMode.Alerts, UIStateManager.DisplayMode);
        // Opening settings switches the display mode from Alerts to None, so settings and the
        // drawer do not share a mode.
        UIController.Instance.SettingsButtonClicked();
        Assert.Equal(UIDisplayMode.None, UIStateManager.DisplayMode);
        // Both panels are closed, settings first and then the advisor, so the drawer is checked as
        // hidden afterwards.
        SettingsUIController.Instance.ToggleVisibility(false);
        advisor.ToggleVisibility(false);
        Assert.False(advisor.AdvisorListDrawer.isVisible);
    }

    [Fact]
    public void APlacementTipShowsForANewRoomUntilSettingsTurnTipsOff()
    {
        StartSkippingTutorials();
        PlayerProfile.CurrentPlayer.ReceiveExp(2000); // a level that allows a second GP room
        var tips = UIController.Instance.TipManager;
        Assert.True(GameController.Instance.BuyNewRoom(RoomType.GP));
        // The tip balloon follows the UI state only after UpdateUIState, which the test calls
        // after each change of mode.
        UIController.Instance.UpdateUIState();
        Assert.True(tips.TipBaloon.isVisible);
        // EndsWith allows for text placed before the localized GP placement tip.
        Assert.EndsWith(LocalizationManager.GetText("PLACEMENT_TIPS_GP"), tips.PlacementTipText.text);
        // Cancelling the placement returns the game to idle, and the refreshed UI hides the tip.
        GameController.Instance.RevertToIdle();
        UIController.Instance.UpdateUIState();
        Assert.False(tips.TipBaloon.isVisible);

        UIController.Instance.SettingsButtonClicked();
        // The settings toggle flips the global tips flag, so a later placement shows no balloon at
        // all.
        SettingsUIController.Instance.ToggleTipsButtonClicked();
        Assert.False(GeneralTipManager.TipsEnabled);
        GameController.Instance.BuyNewRoom(RoomType.GP);
        UIController.Instance.UpdateUIState();
        Assert.False(tips.TipBaloon.isVisible);
    }

    [Fact]
    public void ThePatientLibraryShowsTheIllnessCardsAndTheStatsOfDiscoveredIllnesses()
    {
        StartSkippingTutorials();
        // Flu is discovered first so that it has a card to select and a stats row to count.
        IllnessManager.DiscoverIllness(IllnessType.Flu);
        UIController.Instance.LibraryButtonClicked();
        // Two frames let the library build its card and stats objects before FindObjectsOfType
        // searches for them.
        Frames(2);
        var library = PatientLibraryPanel.Instance;
        Assert.Equal(IllnessManager.GetIllnessByType(IllnessType.CommonCold).Name, library.SelectedCardName.text);
        // The card lists the rooms its illness needs.
        Assert.Equal(new[] { RoomDefinition.GetRoomName(RoomType.GP), RoomDefinition.GetRoomName(RoomType.Pharmacy) },
            library.CardRequiredRooms.Where(c => c.gameObject.activeSelf).Select(c => c.CardName.text));

        var card = Object.FindObjectsOfType<PatientLibraryCardItem>().First(c => c.IllnessType == IllnessType.Flu);
        card.OnClick();
        Assert.Equal(IllnessManager.GetIllnessByType(card.IllnessType).Name, library.SelectedCardName.text);

        var rows = Object.FindObjectsOfType<IllnessStatsListItem>();
        // Distinct removes enum names that share a value, so no illness is counted twice; None is
        // left out because it is not an illness.
        int discovered = System.Enum.GetValues(typeof(IllnessType)).Cast<IllnessType>().Distinct()
            .Count(t => t != IllnessType.None && IllnessManager.IsIllnessDiscovered(t));
        Assert.Equal(discovered, rows.Length);
        library.ToggleVisibility(false);
    }

    [Fact]
    public void TheBeautyDialogShowsTheHospitalsBeautyAndOpensTheBeautyLesson()
    {
        StartSkippingTutorials();
        // Opening the dialog starts the beauty tutorial even though all tutorials were skipped.
        BeautyLevelDialog.Instance.ToggleVisibility(true);
        Assert.Equal(TutorialManager.BeautyTutorial, Tutorial.CurrentTutorialIndex);
        Assert.True(Tutorial.IsGuidedTutorialActive);
        Assert.Equal(AestheticsNeedManager.Instance.HospitalBeautyValue.ToString(), BeautyLevelDialog.Instance.CurrentBeautyText.text);
        // A new hospital's reputation, below every anchor, expects less beauty than a higher one.
        Assert.True(AestheticsNeedManager.Instance.GetExpectedBaselineBeautyValue() < AestheticsDefinition.GetExpectedBaselineBeauty(PlayerProfile.CurrentPlayer.Reputation + 1000));

        BeautyLevelsListPanel.Instance.ToggleVisibility(true);
        Frames(2);
        // Items whose parent is the dialog itself are excluded, so only the list panel's rows are
        // compared with the number of quality levels.
        Assert.Equal(AestheticsDefinition.BeautyQualityLevels.Count, Object.FindObjectsOfType<BeautyLevelListItem>()
            .Count(i => i.transform.parent != BeautyLevelDialog.Instance.transform));

        // With the tutorial stopped, closing and reopening the dialog no longer starts a guided
        // tutorial.
        Tutorial.StopTutorial();
        BeautyLevelDialog.Instance.ToggleVisibility(false);
        BeautyLevelDialog.Instance.ToggleVisibility(true);
        Assert.False(Tutorial.IsGuidedTutorialActive);
    }

    [Fact]
    public void EscapeAsksToLeaveOnlyOutsideTheGuidedTutorialAndDebugKeysNeedTheEditor()
    {
        StartGame();
        LocalLogin();
        // Before the tutorials are skipped, Escape does not bring up the leave-hospital dialog.
        Input.SimulateKeyPress(KeyCode.Escape);
        Frames(1);
        Assert.NotEqual(LocalizationManager.GetText("SYSTEM_LEAVEHOSPITAL_NAME"), GenericOptionDialog.Instance.TitleText.text);

        Tutorial.SkipAllTutorials();
        Input.SimulateKeyPress(KeyCode.Escape);
        Frames(1);
        Assert.Equal(LocalizationManager.GetText("SYSTEM_LEAVEHOSPITAL_NAME"), GenericOptionDialog.Instance.TitleText.text);
        // Cancel closes the option dialog before the debug keys are tried.
        GenericOptionDialog.Instance.OnCancelClick();

        // Right Shift + 2 gives diamonds in the editor only (UNITY_EDITOR=1 plays its part); the
        // name dialog, which stops the debug keys while open, starts closed.
        var names = UIController.Instance.PlayerNameDialog;
        Assert.False(names.IsVisible());
        long diamonds = PlayerProfile.CurrentPlayer.PremiumMoney;
        Input.SimulateKeyPress(KeyCode.Alpha2, KeyCode.RightShift);
        Frames(1);
        Assert.Equal(diamonds, PlayerProfile.CurrentPlayer.PremiumMoney);
        // Setting the variable turns on the editor-only debug keys; the finally block clears it so
        // later tests do not run in editor mode.
        System.Environment.SetEnvironmentVariable("UNITY_EDITOR", "1");
        try
        {
            Input.SimulateKeyPress(KeyCode.Alpha2, KeyCode.RightShift);
            Frames(1);
            // Left Shift + K opens the name dialog, filled with the current name.
            Input.SimulateKeyPress(KeyCode.K, KeyCode.LeftShift);
            Frames(1);
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("UNITY_EDITOR", null);
        }
        // Only the key press made while the variable was set counts: one gift of 500 diamonds.
        Assert.Equal(diamonds + 500, PlayerProfile.CurrentPlayer.PremiumMoney);
        Assert.True(names.IsVisible());
        Assert.Equal(PlayerProfile.CurrentPlayer.Name, names.NameInputField.text);
    }

    [Fact]
    public void SettingsSimulateTimeMovesTheClockAndLogoutLeavesTheHospital()
    {
        StartSkippingTutorials();
        UIController.Instance.SettingsButtonClicked();
        var before = TimeManager.ServerUTC;
        SettingsUIController.Instance.SimulateTimeButtonClicked(3600);
        // The 10-second margin on either side of 3600 allows for real time passing during the
        // call.
        Assert.InRange((TimeManager.ServerUTC - before).TotalSeconds, 3590, 3610);

        SettingsUIController.Instance.LogoutButtonClicked();
        // Five seconds of game time give the logout's scene change time to finish.
        Program.Run(5f);
        Assert.NotEqual(SceneController.GameSceneName, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SkippingUpToATutorialCompletesTheOnesBeforeItWithoutStartingFollowUps()
    {
        StartGame();
        LocalLogin();
        // Skipping up to tutorial 3 leaves index 3 current but not guided, with the arrow hidden
        // and the cell filth that earlier steps enable turned on.
        Tutorial.SkipTutorialUpTo(3);
        Assert.False(Tutorial.IsGuidedTutorialActive);
        Assert.Equal(3, Tutorial.CurrentTutorialIndex);
        Assert.False(GalvoviaSettings.EditorSkipEnabled);
        Assert.True(TutorialActionManager.IsCellFilthEnabled());
        Assert.False(UIController.Instance.TutorialUIController.PointerArrow.activeSelf);

        // Skipping can also go backwards; at index 1 patients are turned off again.
        Tutorial.SkipTutorialUpTo(1);
        Assert.Equal(1, Tutorial.CurrentTutorialIndex);
        Assert.False(TutorialActionManager.ArePatientsEnabled());
    }

    [Fact]
    public void BeautyLevelsFollowTheRatioOfTheHospitalsBeautyToTheExpectedBeauty()
    {
        StartSkippingTutorials();
        var beauty = AestheticsNeedManager.Instance;
        int expected = beauty.GetExpectedBaselineBeautyValue();
        // UpdateHospitalBeauty takes a change, not a total, so adding expected minus current sets
        // the beauty to exactly the expected value. For example, current 10 and expected 40 gives
        // a change of 30, for a total of 40 and a ratio of 1.
        beauty.UpdateHospitalBeauty(expected - beauty.HospitalBeautyValue);
        Assert.Equal(AestheticsDefinition.BaselineBeautyRatio.LevelIndex, beauty.GetCurrentBeautyQualityLevelIndex());
        Assert.Equal(0, beauty.GetCurrentHospitalAestheticsQuality());

        // Continuing the example, adding 2 × 40 raises the beauty to 120, three times the expected
        // value, which the test expects to reach the top quality level.
        beauty.UpdateHospitalBeauty(2 * expected);
        Assert.True(beauty.IsMaxBeautyQuality());
        // Taking away 3 × 40 leaves 0, so the quality drops below the baseline's 0.
        beauty.UpdateHospitalBeauty(-3 * expected);
        Assert.True(beauty.GetCurrentHospitalAestheticsQuality() < 0);
    }

    /// <summary>
    /// The diagnosis prototype's scene: the GP's scan shows symptoms of the hidden illness, a room
    /// button scans again, and a diagnosis button says whether it was the illness.
    /// </summary>
    [Fact]
    public void TheDiagnosisLabShowsSymptomsAndJudgesADiagnosis()
    {
        Scenes.Register();
        // These flags let the test read the lab's private instance fields testIllness and dia1.
        const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        MC_IllnessProcessor lab = null;
        MC_IllnessDiscoveryData patient = null;
        // The hidden illness is drawn at random: the lab is opened again until the GP's scan leaves
        // a room to scan and that scan leaves a diagnosis to try.
        while (lab == null || !lab.buttonList[0].gameObject.activeSelf)
        {
            // Each reload draws a new hidden illness, so the loop repeats until it gets a usable
            // case.
            SceneManager.LoadScene(Scenes.TestLabScene);
            Frames(1);
            lab = Live<MC_IllnessProcessor>();
            patient = (MC_IllnessDiscoveryData)typeof(MC_IllnessProcessor).GetField("testIllness", Private).GetValue(lab);
            Assert.Equal(MC_RoomCore.GP, patient.visitedRooms.Single());
            // The display shows each discovered symptom followed by a newline, in list order.
            Assert.Equal(string.Concat(patient.discoveredSymptomsList.Select(symptom => symptom + "\n")), lab.displayT.text);
            Assert.All(patient.discoveredSymptomsList, symptom => Assert.Contains(symptom, patient.illnessToDiscover.symptomsList));
            // An inactive room-scan button means the GP scan left no room to scan; clearing lab
            // forces another reload.
            if (!lab.buttonList[2].gameObject.activeSelf)
            {
                lab = null;
                continue;
            }
            // The room scan adds a second visited room; the loop then ends once the first
            // diagnosis button is active.
            Click(lab.buttonList[2]);
            Assert.Equal(2, patient.visitedRooms.Count);
        }
        Click(lab.buttonList[0]);
        // The first diagnosis button holds the first candidate found so far.
        bool right = (MC_IllnessCore)typeof(MC_IllnessProcessor).GetField("dia1", Private).GetValue(lab) == patient.illnessToDiscover.illnessType;
        // The verdict text depends only on whether the first candidate matches the hidden illness.
        Assert.Equal(right ? "SUCCESS! CONGRATULATIONS!" : "OH NO PATIENT DIED!", lab.diagText.text);
    }
}
