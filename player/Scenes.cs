// The start's scene setups: Unity reads scenes from its scene files; here each setup creates the GameObjects that
// the scene's scripts look up, with the project's components and only the field values the code needs. No art.
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        RegisterTitle();
        RegisterOtherScenes();
        RegisterLevels();
        RegisterLevelEnd();
    }

    static partial void RegisterTitle();
    static partial void RegisterOtherScenes();
    /// Level01..Level12 (LevelScene.cs).
    static partial void RegisterLevels();
    /// LevelComplete and EndGameScore (LevelEndScenes.cs).
    static partial void RegisterLevelEnd();

    // Parts of a level scene, called by the level setup once its common objects (Game with GameplayManager, Destroyer,
    // GamePrefabs, the ship, HUD Camera) exist; the level's number is PlayerSettings.CurrentLevel.
    /// The pause and game-over menus under the HUD (LevelMenus.cs).
    static partial void AddLevelMenus(GameObject hud);
    /// The level's boss template and the scene objects its entrance needs, one part per group of levels
    /// (BossesOfLevels1To4.cs: levels 1-4, BossesOfLevels5To8.cs: 5-8, BossesOfLevels9To12.cs: 9-12); each does nothing for the others' levels.
    static partial void AddBossesOfLevels1To4(int level);
    static partial void AddBossesOfLevels5To8(int level);
    static partial void AddBossesOfLevels9To12(int level);
    /// Enemy waves, alienoids and hazards in the air (Enemies.cs).
    static partial void AddEnemies(int level);
    /// Ground defences and hazards on the destroyer (Defences.cs).
    static partial void AddDefences(int level);
    /// Power-ups and powerdroids (PowerUps.cs).
    static partial void AddPowerUps(int level);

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
