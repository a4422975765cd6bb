// The setups of the boot splash, help, leaderboard and credits scenes (see Scenes.cs): only the objects their scripts
// look up. Prefabs (help pages, score bar, fader canvas) sit under an inactive holder, so they neither run nor are found.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MenuType = HSGlobals.GameGlobals.MenuType;
using Opt = HSGlobals.GameGlobals.MenuOptionType;

public static partial class Scenes
{
    static GameObject prefabs;

    static partial void RegisterOtherScenes()
    {
        SceneManager.Register("Scenes/Loading", BuildSplash);
        SceneManager.Register("Help", BuildHelp);
        SceneManager.Register("Leaderboard", BuildLeaderboard);
        SceneManager.Register("Credits", BuildCredits);
    }

    /// A prefab: an object under the scene's inactive holder; Instantiate makes live copies of it.
    public static GameObject Prefab(string name)
    {
        if (prefabs == null)
        {
            prefabs = Obj("Prefabs");
            prefabs.SetActive(false);
        }
        return Obj(name, prefabs);
    }

    /// A text child, as the UI scripts read it.
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// The fader and its canvas prefab (an Image, and a Text for the splash's notice).
    static GameObject Fader()
    {
        GameObject canvas = Prefab("FaderCanvas");
        Obj("Image", canvas).AddComponent<Image>();
        Label("Text", canvas);
        GameObject fader = Obj("SceneFader");
        fader.AddComponent<SceneFader>().FaderCanvasPrefab = canvas.AddComponent<Canvas>();
        return fader;
    }

    /// Camera, sound manager with the scene's music and the fader, which the menu scenes' scripts find.
    static void SceneBasics(string music)
    {
        Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
        GameObject sound = Obj("SoundManager", null, "SoundManager");
        sound.AddComponent<MusicPlayer>();
        sound.AddComponent<SoundFxPlayer>();
        Music(sound, music);
        Fader();
    }

    /// A music track under the sound manager, kept out of the listener's volume (the sound setting) by its handler.
    static void Music(GameObject sound, string track)
    {
        GameObject go = Obj(track, sound);
        go.AddComponent<AudioSource>();
        go.AddComponent<MusicMuteHandler>();
    }

    /// The system prompt (tag SystemPrompt) with its curtain and button.
    static GameObject SystemPrompt()
    {
        GameObject prompt = Obj("SystemPrompt", null, "SystemPrompt");
        prompt.AddComponent<SystemPromptHandler>();
        Obj("Curtain", prompt).AddComponent<SpriteRenderer>();
        Obj("Button", prompt).AddComponent<ImagePrompt>();
        return prompt;
    }

    /// The disconnected-controller guard, in the scenes where a signed-in player plays (the title and the levels).
    public static void ControllerGuard() { Obj("ControllerManager").AddComponent<ControllerManager>(); }

    static ImagePrompt Prompt(string name, GameObject parent, string text, ImagePrompt.OperationType type = ImagePrompt.OperationType.None)
    {
        ImagePrompt prompt = Obj(name, parent).AddComponent<ImagePrompt>();
        prompt.PromptText = text;
        prompt._OperationType = type;
        return prompt;
    }

    static void BuildSplash()
    {
        Label("Copyright", Fader());
        LoadingLoader loader = Obj("LoadingLoader").AddComponent<LoadingLoader>();
        loader._nextSceneName = "Scenes/Title";
        loader._logoTransitionSpeed = 1f;
        foreach (string logo in new[] { "dalrobex", "jallera", "fractures" })
            Obj(logo).AddComponent<SpriteRenderer>();
    }

    static void BuildHelp()
    {
        SceneBasics("MusicTheme");
        GameObject go = Obj("HelpSceneLoader");
        HelpSceneLoader help = go.AddComponent<HelpSceneLoader>();
        go.AddComponent<OptionTwoButton>();
        foreach (string title in new[] { "howtoplay", "enemies", "powerups", "scoring" })
        {
            help.PageTitles.Add(title);
            help.Pages.Add(Prefab("HelpPage-" + title));
            help.PagePositions.Add(Vector2.zero);
        }
        Prompt("PromptNext", go, "next").SnapToLeft = false;
        Prompt("PromptBack", go, "back", ImagePrompt.OperationType.Back);
    }

    /// A score bar: Pos, Score and Name texts.
    static ScoreBar Bar(GameObject go)
    {
        go.AddComponent<RectTransform>();
        ScoreBar bar = go.AddComponent<ScoreBar>();
        foreach (string column in new[] { "Pos", "Score", "Name" })
            Label(column, go);
        return bar;
    }

    static void BuildLeaderboard()
    {
        SceneBasics("MusicLevelScores");
        SystemPrompt().AddComponent<OptionSystemButton>();

        GameObject body = Obj("ScoreboardBody", null, "ScoreboardBody");
        body.AddComponent<RectTransform>().sizeDelta = new Vector2(600f, 30f);
        body.AddComponent<ScoreboardBody>().ScoreBarPrefab = Bar(Prefab("ScoreBar"));
        Label("Loading", body, "loading");
        GameObject heading = Obj("ScoreboardHeading");
        heading.AddComponent<ScoreboardHeading>();
        foreach (string column in new[] { "Pos", "Score", "Name" })
            Label(column, heading);
        Bar(Obj("ScoreBar", Obj("YourPosition")));

        MenuSelector menu = Menu<LeaderboardOptionsRun>("MenuLeaderboard", MenuType.LeaderboardSelect, MenuType.None);
        Option(menu, Opt.LeaderboardLevel).AddComponent<LeaderboardLevelSetting>();
        Option(menu, Opt.LeaderboardMode).AddComponent<LeaderboardGameModeSetting>();
        Option(menu, Opt.LeaderboardSkill).AddComponent<LeaderboardSkillSetting>().GetComponent<OptionAction>().AltNextOption = Opt.LeaderboardType;
        Option(menu, Opt.LeaderboardFriend, "OptionLeaderboardFriends").AddComponent<LeaderboardFriendSetting>();
        Option(menu, Opt.LeaderboardType).AddComponent<LeaderboardResultGroupSettings>().GetComponent<OptionAction>().AltPreviousOption = Opt.LeaderboardSkill;
        Obj("OptionInput").AddComponent<OptionInput>();
        // After the menu: the options draw their text before the loader's Start selects the first one.
        Obj("LeaderboardLoader").AddComponent<LeaderboardLoader>();
    }

    static void BuildCredits()
    {
        SceneBasics("MusicLevelComplete");
        GameObject roller = Obj("Roller");
        roller.AddComponent<RectTransform>();
        CreditRoller credits = roller.AddComponent<CreditRoller>();
        credits.defaultScrollSpeed = 100f;
        credits.highScrollSpeed = 200f;
        roller.AddComponent<CreditSceneControls>();
        roller.AddComponent<CreditSceneLoader>();
        float[] heights = { 100f, 0f, 200f };
        for (int i = 0; i < heights.Length; i++)
        {
            GameObject element = Obj("CreditsElement" + i, roller, "CreditsSizedElement");
            element.AddComponent<RectTransform>().sizeDelta = new Vector2(600f, heights[i]);
            element.transform.localPosition = new Vector3(0f, -i);
            if (heights[i] == 0f)
                Obj("NameList", element).AddComponent<RectTransform>().sizeDelta = new Vector2(600f, 400f);
        }
    }
}
