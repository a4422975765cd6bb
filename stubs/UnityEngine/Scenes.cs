// Stand-in for the Unity engine: scene loading (SceneManager); the start registers one setup per scene name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> setups = new Dictionary<string, Action>();

        public static string ActiveSceneName { get; private set; }

        public static void Register(string sceneName, Action setup) { setups[sceneName] = setup; }

        public static void LoadScene(string sceneName)
        {
            if (!setups.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // Outside a frame the scene loads at once; Unity always completes a load in the next
            // frame.
            if (UnityHost.InFrame) UnityHost.PendingSceneLoad = () => Load(sceneName);
            else UnityHost.RunAsSceneLoad(() => Load(sceneName));
        }

        static void Load(string sceneName)
        {
            UnityHost.DestroyAllExceptDontDestroyOnLoad();
            ActiveSceneName = sceneName;
            setups[sceneName]();
        }
    }
}
