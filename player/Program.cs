// The start: does the Unity player's part. Sets the data folder, registers the scenes' setups, loads the first
// scene and runs the frame loop on typed commands (a key name taps that key; `wait S` runs S seconds;
// `hold KEY S` holds a key for S seconds; `quit`).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public const string FirstScene = "Scenes/Loading";

    public static int Main(string[] args)
    {
        string dataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        if (string.IsNullOrEmpty(dataDir))
            dataDir = Path.Combine(Directory.GetCurrentDirectory(), "save");
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;
        Scenes.RegisterAll();
        SceneManager.LoadScene(FirstScene);
        UnityHost.Step();

        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            if (!RunCommand(line))
                break;
        }
        return 0;
    }

    /// Runs one typed command; false when the start should stop.
    public static bool RunCommand(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts[0] == "quit")
            return false;
        if (parts[0] == "wait" && parts.Length == 2 && float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
        {
            UnityHost.RunSeconds(seconds);
            return true;
        }
        if (parts[0] == "hold" && parts.Length == 3 && Enum.TryParse(parts[1], out InControl.Key held) && held.ToString() == parts[1]
            && float.TryParse(parts[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
        {
            UnityHost.PressKey(held.ToString());
            UnityHost.RunSeconds(seconds);
            UnityHost.ReleaseKey(held.ToString());
            UnityHost.Step();
            return true;
        }
        if (parts.Length == 1 && Enum.TryParse(parts[0], out InControl.Key key) && key.ToString() == parts[0])
        {
            UnityHost.TapKey(key.ToString());
            UnityHost.Step();
            UnityHost.Step();
            return true;
        }
        Console.WriteLine("unknown command: " + line);
        return true;
    }
}
