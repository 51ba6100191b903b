using System;
using UnityEngine;

/// <summary>
/// The Unity player's part: registers the scenes as code (Scenes.cs), loads the start scene, runs the
/// player loop at a fixed step and reads commands from standard input (Commands.cs). Exits with 1 when
/// game code threw (Unity logs such exceptions and goes on; here they fail the run).
/// </summary>
public static class Program
{
    public const float Step = 0.05f;

    public static int Main(string[] args)
    {
        Scenes.Register();
        Resources.AssetProvider = Prefabs.Provide;
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Run(1f);
        string line;
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            try
            {
                Commands.Execute(line);
                Frame();
            }
            catch (Exception e)
            {
                Console.WriteLine("> " + line + ": " + e.GetType().Name + ": " + e.Message);
                return 2;
            }
        }
        if (!EngineLoop.QuitRequested) Application.Quit();
        Console.WriteLine("Quit after " + Time.time.ToString("0.0") + " s of game time; exceptions: " + EngineLoop.ExceptionCount);
        return EngineLoop.ExceptionCount > 0 ? 1 : 0;
    }

    public static void Run(float seconds)
    {
        for (float t = 0f; t < seconds - 1e-4f && !EngineLoop.QuitRequested; t += Step) Frame();
    }

    /// <summary>
    /// One frame, then the wait for the server's answers to what the frame sent: game time runs
    /// faster than real time here, so the network gets the time of a fast connection, one frame.
    /// </summary>
    public static void Frame()
    {
        EngineLoop.Step(Step);
        if (WebSocketCommunicator.Instance != null)
            WebSocketCommunicator.Instance.WaitForServer(ServerWaitMs);
    }

    const int ServerWaitMs = 5000;
}
