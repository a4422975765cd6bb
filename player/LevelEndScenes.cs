// The setups of the scenes after play (see Scenes.cs): LevelComplete (a won level's messages, medals, bonuses and score;
// A goes on to the next level, B to the end) and EndGameScore (the final score; a key goes to the credits or the title).
// A script that looks up its children or the scene's objects in Awake is added after them.
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    static partial void RegisterLevelEnd()
    {
        SceneManager.Register("LevelComplete", BuildLevelComplete);
        SceneManager.Register("EndGameScore", BuildEndGameScore);
    }

    /// Camera (with the shake the scripts look up), sound manager with the scene's music and sounds, fader, text renderer.
    static void EndBasics(string music, params string[] sounds)
    {
        SceneBasics(music);
        GameObject.FindGameObjectWithTag("MainCamera").AddComponent<Shake>();
        GameObject sound = GameObject.FindGameObjectWithTag("SoundManager");
        foreach (string fx in sounds)
            Obj(fx, sound).AddComponent<AudioSource>();
        Obj("Charset").AddComponent<Charset>();
    }

    static void BuildLevelComplete()
    {
        EndBasics("MusicLevelComplete", "LevelCompleted", "Bonus1", "Bonus2", "Bonus3", "Bonus4", "HiScore", "MedalWon");
        Music(GameObject.FindGameObjectWithTag("SoundManager"), "MusicLevelScores");
        Obj("HeadingBar").AddComponent<SpriteRenderer>();

        // The mission row of the level played (and the sector rows' prefab), below the screen until a message raises it.
        GameObject award = Obj("MissionAwardPanel");
        award.transform.localPosition = new Vector3(0f, -350f);
        MissionRow(Obj("MissionElement", award));
        MissionAwardPanel panel = award.AddComponent<MissionAwardPanel>();
        panel.MissionElementPrefab = MissionRow(Prefab("MissionElement"));
        panel.ModeCompletedSprite = Resources.Load<Texture2D>("ModeComplete");
        panel.ModeUnlockedSprite = Resources.Load<Texture2D>("ModeUnlocked");

        // The medal won, parked right of the screen until it slides in.
        GameObject info = Obj("MedalInfoPanel");
        info.transform.position = new Vector3(500f, 0f);
        Obj("Background", info).AddComponent<SpriteRenderer>().size = new Vector2(300f, 60f);
        MedalIcon(Obj("MissionElementMedal", info)).GetComponent<MissionElementMedal>().MedalAnimator = Prefab("MedalAnimator");
        Obj("MedalTitle", info).AddComponent<MedalTitle>();
        Obj("MedalDescription", info).AddComponent<MedalDescription>();
        info.AddComponent<MedalInfoPanel>().ShowTitle = true;

        GameObject go = Obj("LevelCompleteLoader");
        ButtonPrompt("PromptNext", go, "continue");
        ButtonPrompt("PromptEnd", go, "end");
        go.AddComponent<OptionTwoButton>();
        LevelCompleteLoader loader = go.AddComponent<LevelCompleteLoader>();
        loader._topMessage = "levelcleared";
        loader._bottomMessage = "welldone";
        loader._levelClearedTransitionSpeed = 0.5f;
        loader._MedalAchievedTransitionSpeed = 1f;
    }

    /// A mission row (MissionPanelElement): level text, medal stars and the three mode pips.
    static GameObject MissionRow(GameObject row)
    {
        Obj("Level", row);
        Obj("Medals", row);
        foreach (string pip in new[] { "ArcadeMode", "SurgeMode", "BossMode" })
            Obj(pip, row).AddComponent<SpriteRenderer>();
        MissionPanelElement element = row.AddComponent<MissionPanelElement>();
        element.MissionElementMedalPrefab = MedalIcon(Prefab("MissionElementMedal"));
        element.GameModeCompleteSprite = Placeholder("ModeComplete");
        element.GameModeUnlockedSprite = Placeholder("ModeUnlocked");
        element.GameModeLockedSprite = Placeholder("ModeLocked");
        return row;
    }

    /// A button prompt (icon and text) under the scene script, shown by it when a key is wanted.
    static void ButtonPrompt(string name, GameObject parent, string text)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<ImagePrompt>().PromptText = text;
    }

    static void BuildEndGameScore()
    {
        EndBasics("MusicLevelScores", "SpeechHighScore", "ScoreUp");
        GameObject go = Obj("EndGameScoreLoader");
        go.AddComponent<EndGameScoreLoader>();
        go.AddComponent<OptionSingleButton>();
    }
}
