using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Starts the game as the host does (its scenes, prefabs and fixed step) and goes through the login
/// screen into local play.
/// </summary>
public abstract class GameTest : EngineTest
{
    protected static void StartGame()
    {
        Scenes.Register();
        Resources.AssetProvider = Prefabs.Provide;
        SceneManager.LoadScene(0);
        Program.Run(1f);
    }

    protected static T Live<T>() where T : Object
    {
        return Object.FindObjectOfType<T>() ?? Object.FindObjectsOfType<T>(true).FirstOrDefault();
    }

    /// <summary>Confirms the login screen's dialog, plays locally and lets the hospital load.</summary>
    protected static void LocalLogin(float seconds = 5f)
    {
        Live<GenericAdvisorDialog>().OnConfirmClick();
        Live<LoginUIController>().LocalLoginButtonClicked();
        Program.Run(seconds);
        Assert.Equal(SceneController.GameSceneName, SceneManager.GetActiveScene().name);
        Assert.True(GameStateManager.HospitalLoadedSuccessfully);
    }

    /// <summary>Quits as the player does and starts the program again over the same saved data.</summary>
    protected static void Restart()
    {
        EngineLoop.Quit();
        EngineLoop.Reset();
        StartGame();
    }

    public override void Dispose()
    {
        Assert.Equal(0, EngineLoop.ExceptionCount);
        base.Dispose();
    }
}
