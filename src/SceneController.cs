/*
 * Names the game and login scenes and switches between them. Returning to login also clears the
 * loaded hospital data and the visiting flag. ResetIdGenerators restarts the id counters for
 * cells, items and people.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;


public class SceneController
{
    public const string GameSceneName = "gridscene";
    public const string LoginSceneName = "loginscene";

    public static bool IsCurrentSceneGame()
    {
        // Compares against the active scene's name, so the check depends on the scene keeping
        // exactly this name.
        return SceneManager.GetActiveScene().name.Equals(GameSceneName);
    }

    public static AsyncOperation LoadHospitalSceneFromLogin()
    {
        return SceneManager.LoadSceneAsync(GameSceneName);
    }

    public static void LoadLogin()
    {
        SceneManager.LoadScene(LoginSceneName);
        Hospital.DataContainer = null;
        GameStateManager.IsVisitingHospital = false;
    }

    public static void ResetIdGenerators()
    {
        GridCell.IdGenerator = 1;
        // Item and person ids are seeded from the current Unix timestamp times 1000. For example,
        // a timestamp of 1,700,000,000 gives a starting value of 1,700,000,000,000. The long
        // literal makes the product a long.
        GridItem.ItemIdGenerator = TimeManager.DateTimeToUnixTimeStamp(DateTime.Now) * 1000L;
        Person.IdGenerator = TimeManager.DateTimeToUnixTimeStamp(DateTime.Now) * 1000L;
    }
}
