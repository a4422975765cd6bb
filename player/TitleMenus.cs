// The title scene's other menus: mission select with its mission board and sounds, medal info, the store and the
// controls screen. Prefabs come from Prefab (OtherScenes.cs); sprites are named blank placeholders (no art).
using UnityEngine;
using MenuType = HSGlobals.GameGlobals.MenuType;
using Opt = HSGlobals.GameGlobals.MenuOptionType;

public static partial class Scenes
{
    /// <summary>
    /// Builds the title's mission select, medal info, store and controls menus. The sound clips go
    /// under the object tagged SoundManager, so that object must already be in the scene.
    /// </summary>
    static partial void AddTitleMenus()
    {
        GameObject sound = GameObject.FindGameObjectWithTag("SoundManager");
        foreach (string fx in new[] { "PlayGame", "OptionReject" })
            Obj(fx, sound).AddComponent<AudioSource>();
        MenuSelector missions = Menu<MissionSelectOptionsRun>("MenuMissionSelect", MenuType.MissionSelect, MenuType.Main);
        Option(missions, Opt.MissionPlay);
        Option(missions, Opt.LevelSelect).AddComponent<LevelSetting>();
        Option(missions, Opt.GameMode).AddComponent<GameModeSetting>();
        Option(missions, Opt.Skill).AddComponent<SkillSetting>();
        Option(missions, Opt.Medals);
        // The mission board is a child of the mission menu's object, holding three panels that
        // share the CompletionPanel tag.
        GameObject board = Obj("MissionPanel", missions.gameObject);
        Obj("LevelCompletion", board, "CompletionPanel").AddComponent<LevelCompletionPanel>();
        Obj("MedalCompletion", board, "CompletionPanel").AddComponent<MedalCompletionPanel>();
        Obj("TotalCompletion", board, "CompletionPanel").AddComponent<TotalCompletionPanel>();
        // The row template comes from Prefab, so it sits under the inactive holder and no row runs
        // until MissionPanel instantiates copies.
        board.AddComponent<MissionPanel>().MissionElementPrefab = MissionRow(Prefab("MissionElement"));

        // Back from medal info returns to mission select.
        MedalInfoMenu(MenuType.MissionSelect);

        MenuSelector store = Menu<MenuStoreOptionsRun>("MenuStore", MenuType.Store, MenuType.Main);
        foreach (Opt product in new[] { Opt.IAP_Survival, Opt.IAP_Boss, Opt.IAP_RetroGraphics })
        {
            // Each of the three store products gets a PriceText child; with UsingLocalizationKey
            // off, its text is used as set, not looked up as a key.
            WrappedText price = Obj("PriceText", Option(store, product)).AddComponent<WrappedText>();
            price.UsingLocalizationKey = false;
            price.MaxCharWidth = 20;
        }

        // The controls screen gets no options here, and its Back leads to Settings rather than
        // Main.
        Menu<MenuControlsOptionRun>("MenuControls", MenuType.ControlsDisplay, MenuType.Settings);
    }

    /// The medal-info menu (MenuMedalInfo: the level, five medals and the medal panel; Back goes to backTo).
    static void MedalInfoMenu(MenuType backTo, GameObject parent = null)
    {
        MenuSelector medals = Menu<MedalInfoOptionsRun>("MenuMedalInfo", MenuType.MedalInfo, backTo, parent);
        Option(medals, Opt.MedalInfoLevelSelect).AddComponent<MedalLevelSetting>();
        for (int i = 1; i <= 5; i++)
        {
            // The option types are found by offset, so the five medal options must be consecutive
            // enum values: i = 1 gives MedalInfoMedalSelect1, and i = 5 gives the fourth value
            // after it.
            GameObject option = Option(medals, Opt.MedalInfoMedalSelect1 + i - 1);
            Obj("MenuOption", option).AddComponent<SpriteRenderer>();
            MedalTypeSetting medal = option.AddComponent<MedalTypeSetting>();
            // MedalNumber is 1-based, running 1 to 5.
            medal.MedalNumber = i;
            medal.MedalComplete = Placeholder("MedalComplete");
            medal.MedalIncomplete = Placeholder("MedalIncomplete");
        }
        GameObject info = Obj("MedalInfoPanel", medals.gameObject);
        MedalIcon(Obj("MissionElementMedal", info));
        Obj("MedalDescription", info).AddComponent<MedalDescription>();
        info.AddComponent<MedalInfoPanel>();
    }

    /// A medal icon (MissionElementMedal) showing the won or not-won placeholder sprite.
    static GameObject MedalIcon(GameObject go)
    {
        go.AddComponent<SpriteRenderer>();
        MissionElementMedal medal = go.AddComponent<MissionElementMedal>();
        medal.CompleteMedal = Placeholder("MedalComplete");
        medal.IncompleteMedal = Placeholder("MedalIncomplete");
        return go;
    }

    /// <summary>
    /// Resources.Load returns null when no sprite of that name exists, so a missing placeholder
    /// leaves the sprite empty instead of failing.
    /// </summary>
    static Sprite Placeholder(string name) { return Resources.Load<Sprite>(name); }
}
