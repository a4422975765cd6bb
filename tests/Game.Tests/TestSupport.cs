using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static host, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestSupport
{
    /// A fresh host: no objects, time 0, an empty data folder, the start's scene setups registered.
    public static string Fresh()
    {
        UnityHost.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        Scenes.RegisterAll();
        InitialEngagementPrompt._firstLaunchOrRelaunch = true;
        return dir;
    }
}
