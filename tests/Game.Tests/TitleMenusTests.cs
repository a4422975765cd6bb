/*
 * The title menus are driven as a player would drive them. Each test starts from a fresh or saved
 * data folder, loads the title, passes the prompt and types key commands through Run. Results are
 * read back from the scene: which MenuSelector is selected, its current option type, and the text
 * spelled by Charset sprite leaf names. Logged captures console output to catch the level intro or
 * a declined purchase.
 */
using System;
using System.IO;
using System.Linq;
using HSGlobals;
using HyperSentinel;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSupport;
using Opt = HSGlobals.GameGlobals.MenuOptionType;

// The title's mission select, medal info, store, profile switch and controls menus, through the start's own scene
// setup and typed commands.
public class TitleMenusTests
{
    /// Runs the commands and returns what the code logged meanwhile.
    static string Logged(params string[] commands)
    {
        // The console is restored in finally, so a failing command does not leave later output
        // captured.
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try { Run(commands); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    static Opt Selected(string menu) { return Menu(menu).CurrentOptionAction.OptionType; }

    /// The text the newest Charset sprite under the object spells, e.g. "L11%".
    static string Text(string path)
    {
        // Only direct children named CharSprite are searched, and the last one wins; Last throws
        // if there is none. The names of its leaf descendants, skipping the sprite object itself,
        // are joined in order.
        Transform text = GameObject.Find(path).transform.Cast<Transform>().Last(t => t.name == "CharSprite");
        return string.Concat(text.GetComponentsInChildren<Transform>().Where(t => t.childCount == 0 && t != text).Select(t => t.name));
    }

    /// A fresh host and player (or the saved one in dir), at the title's main menu after a key press.
    static string ToMainMenu(string dir = null)
    {
        if (dir == null)
            dir = TestSupport.Fresh();
        else
        {
            // A saved folder is reused without Fresh, so its files survive. Setting the launch
            // flag again makes the title show its press-any-button prompt.
            UnityHost.Reset();
            Application.persistentDataPath = dir;
            InitialEngagementPrompt._firstLaunchOrRelaunch = true;
        }
        PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
        SceneManager.LoadScene("Scenes/Title");
        // Half a second for the prompt, Space to pass it, then 1.5 s for the main menu; Run also
        // adds 0.3 s after Space.
        Run("wait 0.5", "Space", "wait 1.5");
        return dir;
    }

    /// Main menu, Play: the mission select menu (Start mission, Level, Mode, Skill, Medals).
    static string ToMissionSelect(string dir = null)
    {
        dir = ToMainMenu(dir);
        Run("Return", "wait 1");
        Assert.True(Menu("MenuMissionSelect").IsSelected);
        return dir;
    }

    /// A save with levels 1-3 (Normal, Arcade) and level 1 Survival completed, and six medals won.
    static string KnownSave()
    {
        // The save is built in a fresh folder and written out. Callers pass the folder to
        // ToMissionSelect, which restarts the host on it so the menus read these records back.
        // Five medals of level 1 and the second medal of level 4 make the six.
        string dir = ToMainMenu();
        foreach (int level in new[] { 1, 2, 3 })
            Player.MissionRecords.SetArcadeMissionComplete(level, GameGlobals.SkillLevel.Normal);
        Player.MissionRecords.SetHordeMissionComplete(1, GameGlobals.SkillLevel.Normal);
        for (int medal = 1; medal <= 5; medal++)
            GameGlobals.medalManager.medalsRecord.SetMedalOwnedByIndex(1, medal);
        GameGlobals.medalManager.medalsRecord.SetMedalOwnedByIndex(4, 2);
        PlayerSettingManager.Instance.Save(GameGlobals.PlayerNumber);
        return dir;
    }

    [Fact]
    public void PlayStartsTheChosenLevelAndSavesTheChoice()
    {
        ToMissionSelect();
        // From Start mission, three downs reach Skill and Right raises it to Hard. Two ups reach
        // Level and Right moves to level 2. One up returns to Start mission, and Return plays.
        string log = Logged("DownArrow", "DownArrow", "DownArrow", "RightArrow", "UpArrow", "UpArrow", "RightArrow", "UpArrow", "Return", "wait 3");
        Assert.Contains("Level Intro", log);
        Assert.Equal("Level02", SceneManager.ActiveSceneName);

        // Clearing the in-memory player and loading again shows the choice was written to the
        // save.
        PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
        PlayerSettingManager.Instance.Load(GameGlobals.PlayerNumber, () => { });
        Assert.Equal(2, Player.CurrentLevel);
        Assert.Equal(GameGlobals.SkillLevel.Hard, Player.SkillLevel);
        Assert.Equal(GameGlobals.GameMode.Arcade, Player.GameMode);
    }

    [Fact]
    public void UnpaidSurvivalIsRefused()
    {
        ToMissionSelect(KnownSave());
        // Mode moves to Survival, whose first mission is unlocked, yet starting is refused. The
        // reject sound plays, no level intro is logged and mission select stays selected.
        string log = Logged("DownArrow", "DownArrow", "RightArrow", "UpArrow", "UpArrow", "Return", "wait 3");
        Assert.Equal(GameGlobals.GameMode.Horde, Player.GameMode);
        Assert.True(Player.MissionRecords.HordeMissionData(GameGlobals.SkillLevel.Normal)[0].IsUnlocked);
        Assert.DoesNotContain("Level Intro", log);
        Assert.True(GameObject.Find("SoundManager/OptionReject").GetComponent<AudioSource>().isPlaying);
        Assert.False(GameObject.Find("SoundManager/PlayGame").GetComponent<AudioSource>().isPlaying);
        Assert.True(Menu("MenuMissionSelect").IsSelected);
    }

    [Fact]
    public void DeclinedPurchaseStaysLockedAndACompletedOneUnlocks()
    {
        ToMissionSelect(KnownSave());
        // Survival is picked and backed out of, then four downs on the main menu open the store.
        Run("DownArrow", "DownArrow", "RightArrow", "Escape", "wait 1", "DownArrow", "DownArrow", "DownArrow", "DownArrow", "Return", "wait 1");
        Assert.True(Menu("MenuStore").IsSelected);
        Assert.Equal("> " + StoreManager.PriceSurvival, Text("OptionIAP_Survival/PriceText"));
        // Return on the Survival price asks to buy; here the request ends declined, so nothing
        // unlocks.
        string log = Logged("Return", "wait 1");
        Assert.Contains("declined", log);
        Assert.False(StoreManager.IsSurvivalPurchased);
        Assert.False(Player.IsStartGameValid());

        // Completing the purchase outside the menu updates the open store within 0.1 s: Survival
        // reads Purchased while Boss Run keeps its price.
        UnityPurchasing.TestCompletePurchase(StoreManager.kProductIDSurvival);
        Run("wait 0.1");
        Assert.True(StoreManager.IsSurvivalPurchased);
        Assert.Equal("> Purchased", Text("OptionIAP_Survival/PriceText"));
        Assert.Equal("> " + StoreManager.PriceBossRun, Text("OptionIAP_Boss/PriceText"));
        Assert.True(Player.IsStartGameValid());
        // Backing out, then Return twice, opens mission select and starts the Survival mission.
        log = Logged("Escape", "wait 1", "Return", "wait 1", "Return", "wait 3");
        Assert.Contains("Level Intro", log);
    }

    [Fact]
    public void MedalInfoShowsEachLevelsMedals()
    {
        ToMissionSelect(KnownSave());
        Run("DownArrow", "DownArrow", "DownArrow", "DownArrow", "Return", "wait 1");
        Assert.True(Menu("MenuMedalInfo").IsSelected);
        Assert.Equal("<1A>", Text("OptionMedalInfoLevelSelect"));
        // Three rights reach level 4, shown as <2A>, and two downs reach its second medal, the one
        // the save owns.
        Run("RightArrow", "RightArrow", "RightArrow", "DownArrow", "DownArrow");
        Assert.Equal("<2A>", Text("OptionMedalInfoLevelSelect"));
        Assert.Equal(Opt.MedalInfoMedalSelect2, Selected("MenuMedalInfo"));
        for (int medal = 1; medal <= 5; medal++)
        {
            GameObject option = GameObject.Find("OptionMedalInfoMedalSelect" + medal);
            Assert.Equal(Player.GetMedalInfo(4, medal).MedalName, Text(option.name));
            string sprite = option.transform.Find("MenuOption").GetComponent<SpriteRenderer>().sprite.name;
            Assert.Equal(medal == 2 ? "MedalComplete" : "MedalIncomplete", sprite);
        }
        // Spaces are dropped from both sides, so only the description's characters must match.
        Assert.Equal(Player.GetMedalInfo(4, 2).MedalDescriptionFull.Replace(" ", ""), Text("MedalInfoPanel/MedalDescription").Replace(" ", ""));
        Assert.Equal("MedalComplete", GameObject.Find("MedalInfoPanel/MissionElementMedal").GetComponent<SpriteRenderer>().sprite.name);
        Run("Escape", "wait 1");
        Assert.True(Menu("MenuMissionSelect").IsSelected);
    }

    [Fact]
    public void ProfileSwitchReturnsToTheMenus()
    {
        ToMainMenu();
        // Six downs reach the profile switch. Its prompt takes over from the main menu until Space
        // is pressed.
        Run("DownArrow", "DownArrow", "DownArrow", "DownArrow", "DownArrow", "DownArrow", "Return", "wait 2");
        Assert.NotNull(GameObject.Find("InitialEngagementPrompt"));
        Assert.False(Menu("MenuMain").IsSelected);
        Run("Space", "wait 2");
        Assert.Null(GameObject.Find("InitialEngagementPrompt"));
        Assert.True(Menu("MenuMain").IsSelected);
    }

    [Fact]
    public void ControlsOpenAndBackOut()
    {
        ToMainMenu();
        // Two downs and Return open settings; three more downs and Return open controls. Escape
        // goes back one level, to settings.
        Run("DownArrow", "DownArrow", "Return", "wait 1", "DownArrow", "DownArrow", "DownArrow", "Return", "wait 1");
        Assert.True(Menu("MenuControls").IsSelected);
        Run("Escape", "wait 1");
        Assert.True(Menu("MenuSettings").IsSelected);
    }

    [Fact]
    public void LevelSelectionSkipsLockedLevels()
    {
        ToMissionSelect();
        Run("DownArrow");
        int[] levels = new int[4];
        for (int i = 0; i < 4; i++)
        {
            // Right steps 2, 3, then wraps to 1 and 2, skipping locked levels. Two Lefts from 2 go
            // to 1, then wrap to 3, shown as <1C>.
            Run("RightArrow");
            levels[i] = Player.CurrentLevel;
        }
        Assert.Equal(new[] { 2, 3, 1, 2 }, levels);
        Run("LeftArrow", "LeftArrow");
        Assert.Equal(3, Player.CurrentLevel);
        Assert.Equal("<1C>", Text("OptionLevelSelect"));
    }

    /// <summary>
    /// The name of the sprite on the row's child for the given mode column.
    /// </summary>
    static string Pip(MissionPanelElement row, string mode)
    {
        return row.transform.Find(mode).GetComponent<SpriteRenderer>().sprite.name;
    }

    [Fact]
    public void CompletionPercentagesForAKnownSave()
    {
        ToMissionSelect(KnownSave());
        // The three completion figures come from the known save's records.
        Assert.Equal("L11%", Text("MissionPanel/LevelCompletion"));
        Assert.Equal("M10%", Text("MissionPanel/MedalCompletion"));
        Assert.Equal("6%", Text("MissionPanel/TotalCompletion"));
        MissionPanelElement[] rows = GameObject.Find("MissionPanel").GetComponentsInChildren<MissionPanelElement>();
        Assert.Equal(12, rows.Length);
        // With Arcade levels 1-3 complete, rows 4-6 show unlocked and row 7 locked. The SurgeMode
        // column shows row 1 complete, rows 2-3 unlocked and row 4 locked.
        Assert.Equal(new[] { "ModeComplete", "ModeComplete", "ModeComplete", "ModeUnlocked", "ModeUnlocked", "ModeUnlocked", "ModeLocked" },
            rows.Take(7).Select(r => Pip(r, "ArcadeMode")));
        Assert.Equal(new[] { "ModeComplete", "ModeUnlocked", "ModeUnlocked", "ModeLocked" }, rows.Take(4).Select(r => Pip(r, "SurgeMode")));
        // Three downs reach Skill and Right changes it. No level is complete at the new skill, so
        // level completion drops to 0% while the total stays 6%.
        Run("DownArrow", "DownArrow", "DownArrow", "RightArrow");
        Assert.Equal("L0%", Text("MissionPanel/LevelCompletion"));
        Assert.Equal("6%", Text("MissionPanel/TotalCompletion"));
    }
}
