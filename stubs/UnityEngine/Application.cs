// Stand-in for the Unity engine: Application, Screen, Cursor (fixed plain values; the start sets the data folders).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, LinuxPlayer, XboxOne, Switch, Android }

    public enum SystemLanguage { English, French, German, Spanish, Portuguese, Italian }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "save");
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string version { get { return "1.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// OpenURL and Quit only log in this stub, whereas Unity opens the link or exits the
        /// player.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed, whatever the display.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
