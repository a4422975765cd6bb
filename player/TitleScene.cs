// The title scene's setup: camera, sound and fader (SceneBasics), HUD camera, text renderer, sign-in, system prompt,
// logos, title manager, "press any button" prompt, menu input, the main and settings menus; the other menus: AddTitleMenus.
using UnityEngine;
using UnityEngine.SceneManagement;
using MenuType = HSGlobals.GameGlobals.MenuType;
using Opt = HSGlobals.GameGlobals.MenuOptionType;

public static partial class Scenes
{
    static partial void RegisterTitle()
    {
        SceneManager.Register("Scenes/Title", BuildTitle);
        SceneManager.Register("Title", BuildTitle);
    }

    /// The other title menus (mission select, medal info, store, profile, controls), made with Menu and Option.
    static partial void AddTitleMenus();

    static void BuildTitle()
    {
        SceneBasics("MusicTheme");
        Obj("HUD Camera", null, "HUD").AddComponent<Camera>();
        Obj("Charset").AddComponent<Charset>();
        Obj("PlatformServiceManager").AddComponent(typeof(TitleManager).Assembly.GetType("PlatformServiceManager"));
        SystemPrompt();
        ControllerGuard();

        GameObject title = Obj("HyperSentinelTitle");
        title.AddComponent<TitleLoader>();
        foreach (string logo in new[] { "HyperLogo", "SentinelLogo", "DemoLogo" })
            Obj(logo, title).AddComponent<SpriteRenderer>();

        TitleManager manager = Obj("TitleManager").AddComponent<TitleManager>();
        Obj("InitialEngagementPrompt").AddComponent<InitialEngagementPrompt>()._TitleManager = manager;
        Obj("OptionInput").AddComponent<OptionInput>();

        MenuSelector main = Menu<MainOptionsRun>("MenuMain", MenuType.Main, MenuType.Profile);
        Option(main, Opt.Play);
        Option(main, Opt.Leaderboards);
        Option(main, Opt.Options, "OptionSettings");
        Option(main, Opt.Tutorial, "OptionHelp");
        Option(main, Opt.DLC);
        Option(main, Opt.Kickstarter);
        Option(main, Opt.Profile);

        MenuSelector settings = SettingsMenu(MenuType.Main);
        Option(settings, Opt.Controls);
        Option(settings, Opt.Credits);

        AddTitleMenus();
    }

    /// The settings menu (MenuSettings: graphics, music, sound; Back goes to backTo); the caller adds the rest.
    static MenuSelector SettingsMenu(MenuType backTo, GameObject parent = null)
    {
        MenuSelector settings = Menu<SettingsOptionsRun>("MenuSettings", MenuType.Settings, backTo, parent);
        Option(settings, Opt.Graphics).AddComponent<GraphicsSetting>();
        Option(settings, Opt.Music).AddComponent<MusicSetting>();
        Option(settings, Opt.Sound).AddComponent<SoundSetting>();
        return settings;
    }

    /// A menu: a MenuSelector of the given type (Back goes to backTo) with its option handler T; add options with Option.
    public static MenuSelector Menu<T>(string name, MenuType type, MenuType backTo, GameObject parent = null) where T : Component
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<T>();
        MenuSelector menu = go.AddComponent<MenuSelector>();
        menu.MenuType = type;
        menu.BackToMenuType = backTo;
        return menu;
    }

    /// An option under the menu (named "Option<type>" unless named), below the last one and linked to it for Up/Down;
    /// the first is the menu's initial option. Its text key is the type's name in lower case.
    public static GameObject Option(MenuSelector menu, Opt type, string name = null)
    {
        OptionAction[] above = menu.GetComponentsInChildren<OptionAction>(true);
        GameObject go = Obj(name ?? "Option" + type, menu.gameObject);
        go.transform.localPosition = new Vector3(0f, -20f * above.Length);
        go.AddComponent<SpriteRenderer>();
        OptionAction action = go.AddComponent<OptionAction>();
        action.OptionType = type;
        go.AddComponent<OptionRender>().OptionText = type.ToString().ToLowerInvariant();
        go.AddComponent<OptionBoundingBox>();
        if (above.Length == 0)
            menu.InitialOption = type;
        else
        {
            action.PreviousOption = above[above.Length - 1].OptionType;
            above[above.Length - 1].NextOption = type;
        }
        return go;
    }
}
