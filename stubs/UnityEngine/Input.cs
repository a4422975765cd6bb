// Stand-in for the Unity engine: Input, reading the key state that UnityHost shares with the InControl stand-in.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public static class Input
    {
        public static bool anyKey { get { return UnityHost.AnyKeyHeld; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static bool touchSupported { get { return false; } }
        public static bool GetButton(string buttonName) { return UnityHost.IsKeyHeld(buttonName); }
        public static bool GetMouseButtonDown(int button) { return false; }
    }
}
