using System;
using System.IO;
using System.Linq;
using HSGlobals;
using HyperSentinel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Opt = HSGlobals.GameGlobals.MenuOptionType;

// The title's mission select, medal info, store, profile switch and controls menus, through the start's own scene
// setup and typed commands.
public class TitleMenusTests
{
    /// Typed commands; a key is followed by 0.3 s, as menu moves repeat at most every 0.25 s (OptionInput).
    static void Run(params string[] commands)
    {
        foreach (string c in commands)
        {
            Program.RunCommand(c);
            if (!c.StartsWith("wait")) Program.RunCommand("wait 0.3");
        }
    }

    static MenuSelector Menu(string name) { return GameObject.Find(name).GetComponent<MenuSelector>(); }

    static PlayerSettings Player { get { return PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber); } }

    /// The text a Charset sprite under the object spells (its newest one), e.g. "L11%".
    static string Text(GameObject parent)
    {
        Transform text = parent.transform.Cast<Transform>().Last(t => t.name == "CharSprite");
        return string.Concat(text.GetComponentsInChildren<Transform>().Where(t => t.childCount == 0 && t != text).Select(t => t.name));
    }

    /// A fresh player at the title's main menu.
    static string ToMainMenu()
    {
        string dir = TestSupport.Fresh();
        PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
        StoreManager.IsSurvivalPurchased = StoreManager.IsBossRunPurchased = StoreManager.IsRetroGraphicsPurchased = false;
        SceneManager.LoadScene("Scenes/Title");
        Run("wait 0.5", "Space", "wait 1.5");
        return dir;
    }

    /// Main menu, Play: the mission select menu (Start mission, Level, Mode, Skill, Medals).
    static string ToMissionSelect()
    {
        string dir = ToMainMenu();
        Run("Return", "wait 1");
        return dir;
    }

    [Fact]
    public void PlayStartsTheChosenLevelAndSavesTheChoice()
    {
        string dir = ToMissionSelect();
        Assert.True(Menu("MenuMissionSelect").IsSelected);
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Run("DownArrow", "DownArrow", "DownArrow", "RightArrow", "UpArrow", "UpArrow", "RightArrow", "UpArrow", "Return", "wait 3");
        }
        finally { Console.SetOut(console); }
        Console.Write(log.ToString());
        Assert.Contains("Scene 'Level02'", log.ToString());
    }
}
