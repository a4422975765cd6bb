// Stand-in for the Unity engine: Resources.Load (text files under <app>/Resources, placeholder textures), TextAsset, AssetBundle.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            string found = File.Exists(full) ? full : !Directory.Exists(dir) ? null :
                Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == file).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            // An image the project keeps under Resources/Images is a texture: a blank placeholder here.
            if (found == null) return path.StartsWith("Images/") ? new Texture2D(1, 1) { name = file } : null;
            // Every file found comes back as text, whatever its kind; Unity returns the asset's
            // imported type.
            return new TextAsset { name = file, text = File.ReadAllText(found) };
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Texture2D)) return (T)(Object)new Texture2D(1, 1) { name = Path.GetFileName(path) };
            if (typeof(T) == typeof(Sprite)) return (T)(Object)Sprite.Placeholder(Path.GetFileName(path));
            return Load(path) as T;
        }
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// Always null, the value Unity gives for unreadable data.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary) { return null; }
        public string[] GetAllScenePaths() { return new string[0]; }
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
