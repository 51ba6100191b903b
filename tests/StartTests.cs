/*
 * Drives the game from the start scene through the login screen into local play, checking that the
 * starting hospital has three rooms and fills with patients once the tutorials are skipped. The
 * reset test taps the login screen's local reset button with and without a save, then checks that
 * tips switched off in the old hospital are on again in the new one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheStartSceneLeadsToLoginAndLocalPlayLoadsANewHospital()
    {
        StartGame();
        Assert.Equal(SceneController.LoginSceneName, SceneManager.GetActiveScene().name);
        LocalLogin();
        Assert.True(GameStateManager.LocalPlay);
        Assert.Equal(3, RoomManager.PlacedRooms.Count);
        // Past the guided tutorials (which hold the patients back), the hospital fills.
        TutorialManager.Instance.SkipAllTutorials();
        // Twenty seconds of game time gives the hospital room to admit patients.
        Program.Run(20f);
        Assert.True(PersonManager.PatientCount > 0);
    }

    [Fact]
    public void LocalResetClearsTheSaveOnlyOnTheSecondTapAndTheNewHospitalTurnsTipsBackOn()
    {
        StartGame();
        var login = Live<LoginUIController>();
        // With no save yet, one tap leaves none.
        login.LocalResetButtonClicked();
        Assert.False(PlayerPrefsManager.LocalSaveExists());

        LocalLogin();
        SettingsUIController.Instance.SettingsButtonClicked();
        SettingsUIController.Instance.ToggleTipsButtonClicked();
        // After the restart, the login screen is back and the local save is kept.
        Restart();
        Assert.True(PlayerPrefsManager.LocalSaveExists());
        login = Live<LoginUIController>();
        // The first tap with a save present leaves it in place; only the second removes it.
        login.LocalResetButtonClicked();
        Assert.True(PlayerPrefsManager.LocalSaveExists());
        login.LocalResetButtonClicked();
        Assert.False(PlayerPrefsManager.LocalSaveExists());

        // The new hospital turns the tips the player had switched off back on.
        Assert.False(GeneralTipManager.TipsEnabled);
        LocalLogin();
        Assert.True(GeneralTipManager.TipsEnabled);
    }
}
