// The start's scene setups: Unity reads scenes from its scene files; here each setup creates the GameObjects that
// the scene's scripts look up, with the project's components and only the field values the code needs. No art.
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        RegisterTitle();
        RegisterOtherScenes();
    }

    static partial void RegisterTitle();
    static partial void RegisterOtherScenes();

    /// A scene object: named, under a parent (or at the root), with a tag if given.
    public static GameObject Obj(string name, GameObject parent = null, string tag = null)
    {
        GameObject go = new GameObject();
        go.name = name;
        if (parent != null)
            go.transform.SetParent(parent.transform);
        if (tag != null)
            go.tag = tag;
        return go;
    }
}
