// The start's scene setups: Unity reads scenes from its scene files; here each setup creates the GameObjects that
// the scene's scripts look up, with the project's components and only the field values the code needs. No art.
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public static void RegisterAll()
    {
    }
}
