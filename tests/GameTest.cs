using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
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

    protected const int GpX = 14, GpY = 30, PharmacyX = 16, PharmacyY = 22, ReceptionX = 10, ReceptionY = 25;

    /// <summary>
    /// A new local player past the tutorials and a few levels up, the starting hospital's pharmacy
    /// staffed from the hiring list (its reception nurse and GP doctor come with it).
    /// </summary>
    protected static void OpenStaffedHospital(long exp = 2000)
    {
        StartGame();
        LocalLogin();
        TutorialManager.Instance.SkipAllTutorials();
        PlayerProfile.CurrentPlayer.ReceiveExp(exp);
        HireAndAssign(PharmacyX, PharmacyY);
    }

    protected static void Click(Component item)
    {
        item.GetComponentInChildren<Button>().onClick.Invoke();
    }

    /// <summary>Taps the room, opens its staff slot's hiring list and hires the first candidate.</summary>
    protected static Room HireFromList(int x, int y)
    {
        InputManager.Instance.TapCell(x, y);
        Room room = GameController.Instance.CurrentRoom;
        var selection = UIController.Instance.RoomStaffUIController;
        selection.Refresh(0);
        selection.GoToHiringListButtonClicked();
        UIController.Instance.StaffHiringUIController.ToggleVisibility(true);
        Frames(1);
        Click(Live<StaffHiringListItem>());
        Frames(1);
        return room;
    }

    /// <summary>Hires from the room's list (HireFromList) and assigns the new member from the selection screen.</summary>
    protected static Staff HireAndAssign(int x, int y)
    {
        Room room = HireFromList(x, y);
        Click(Live<StaffSelectionListItem>());
        UIController.Instance.RoomStaffUIController.AssignStaffButtonClicked();
        GameController.Instance.RevertToIdle();
        Assert.True(room.IsRoomActive);
        return room.GetStaffAt(0);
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
