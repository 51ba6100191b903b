/*
 * Gives each test a freshly reset engine whose persistent data lives in its own temp folder, named
 * by an environment variable set before the reset. Disposal resets again and deletes the folder.
 * Tests run one at a time because the engine and the variable are process-wide.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine with its own persistent data folder.</summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "hospital-tests-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        EngineLoop.Reset();
    }

    protected static void Frames(int count, float step = 0.1f)
    {
        for (int i = 0; i < count; i++) EngineLoop.Step(step);
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
