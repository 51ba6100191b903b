using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's three scenes as code: the objects and references that the start-up and the jobs reach,
/// with the game's own MonoBehaviours, and no art.
/// </summary>
public static class Scenes
{
    public const string StartScene = "startscene";

    public static void Register()
    {
        SceneManager.RegisterScene(StartScene, BuildStart);
        SceneManager.RegisterScene("loginscene", BuildLogin);
        SceneManager.RegisterScene("gridscene", BuildGrid);
    }

    static void BuildStart()
    {
    }

    static void BuildLogin()
    {
    }

    static void BuildGrid()
    {
    }
}
