/*
 * Loads scenes either from a per-platform asset bundle under StreamingAssets or, when no bundle
 * file exists, straight from the build by name. LoadScene builds the bundle path and checks that
 * the file exists. It then reads the bundle into memory and keeps it in the single static slot, so
 * the next call can unload it first. The first scene path inside the bundle picks the scene to
 * load.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;


internal static class AssetBundleUtil
{
    /// <summary>
    /// Holds the one bundle opened by LoadScene; it is replaced on each bundle load.
    /// </summary>
    private static AssetBundle _loadedBundle;

    /// <summary>
    /// Maps the running platform to its bundle folder name. Any other platform gets an empty
    /// string, and Path.Combine then places bundles directly in the PlatformAssetBundles folder.
    /// </summary>
    private static string GetPlatformName()
    {
        if (Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor)
        {
            return "StandaloneWindows";
        }
        if(Application.platform == UnityEngine.RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            return "StandaloneOSXIntel64";
        }
        if (Application.platform == UnityEngine.RuntimePlatform.Switch)
        {
            return "Switch";
        }
        if(Application.platform == UnityEngine.RuntimePlatform.XboxOne)
        {
            return "XboxOne";
        }
        return string.Empty;
    }
    
    private static string GetAssetBundlePath(string assetBundle)
    {
        // Bundle file names are matched in lower case, so LoadScene("Level1") on a Windows player
        // looks for StreamingAssets/PlatformAssetBundles/StandaloneWindows/level1.
        assetBundle = assetBundle.ToLower();
        string installBase = Application.streamingAssetsPath;
        string platformFolder = GetPlatformName();
        string assetBundlesFolder = Path.Combine(Application.streamingAssetsPath, "PlatformAssetBundles");
        string platformAssetBundlesFolder = Path.Combine(assetBundlesFolder, platformFolder);
        string assetBundlePath = Path.Combine(platformAssetBundlesFolder, assetBundle);
        return assetBundlePath;
    }

    public static bool DoesAssetBundleExist(string assetBundlePath)
    {
        return File.Exists(assetBundlePath);
    }

    public static AssetBundle LoadAssetBundleToMemory(string assetBundlePath)
    {
        if (File.Exists(assetBundlePath) == false)
        {
            return null;
        }
        byte[] fileBytes = File.ReadAllBytes(assetBundlePath);
        AssetBundle assetBundle = AssetBundle.LoadFromMemory(fileBytes);

        return assetBundle;
    }
   
    public static bool LoadScene(string sceneName)
    {
        string assetBundlePath = GetAssetBundlePath(sceneName);
        if (DoesAssetBundleExist(assetBundlePath) == true)
        {
            if(_loadedBundle)
            {
                _loadedBundle.Unload(true);
                _loadedBundle = null;
            }
            AssetBundle loadedAssetBundle = LoadAssetBundleToMemory(assetBundlePath);
            _loadedBundle = loadedAssetBundle;

            Debug.LogFormat("Loading Scene From Bundle:{0}", sceneName);
            string[] scenePaths = loadedAssetBundle.GetAllScenePaths(); 
            string lastLoadedSceneName = Path.GetFileNameWithoutExtension(scenePaths[0]);
            SceneManager.LoadScene(lastLoadedSceneName);
            return true;
        }
        // Without a bundle file the name goes to SceneManager as given, so it must match a scene
        // in the build.
        Debug.LogFormat("Loading Scene From Direct:{0}", sceneName);
        SceneManager.LoadScene(sceneName);
        return true;
    }
}
