// Survival and Boss Run (issue 24): bought by the test's own purchase call, level 1 cleared in arcade, chosen and
// started in the title's mission select, played through the start's level setups; then the rules they rest on: the
// gate, Survival's goal, Boss Run's next level.
using System;
using System.Linq;
using HSGlobals;
using HyperSentinel;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSupport;
using State = GameplayManager.GameplayState;

public class ModesTests
{
    static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
            UnityHost.Step();
    }

    static LevelMissionData Record(GameGlobals.GameMode mode, int level)
    {
        GameGlobals.SkillLevel skill = GameGlobals.SkillLevel.Normal;
        if (mode == GameGlobals.GameMode.Horde)
            return Player.MissionRecords.HordeMissionData(skill)[level - 1];
        return Player.MissionRecords.BossRunMissionData(skill)[level - 1];
    }

    /// A fresh start at the title's main menu, the product bought by the test's own call and (if asked) level 1
    /// cleared in arcade; then mission select with its Mode moved right the given steps (1 Survival, 2 Boss Run) and
    /// Start mission. Returns what was logged meanwhile.
    static string ChooseMode(string product, bool cleared, int steps)
    {
        Fresh();
        PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
        SceneManager.LoadScene("Scenes/Title");
        Run("wait 0.5", "Space", "wait 1.5");
        if (product != null)
            UnityPurchasing.TestCompletePurchase(product);
        if (cleared)
            Player.MissionRecords.SetArcadeMissionComplete(1, GameGlobals.SkillLevel.Normal);
        Run("Return", "wait 1", "DownArrow", "DownArrow");
        for (int i = 0; i < steps; i++)
            Run("RightArrow");
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        Console.SetOut(log);
        try { Run("UpArrow", "UpArrow", "Return", "wait 3"); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// The mode bought, level 1 cleared, the mode started in mission select; frames until the ship is in play.
    static void StartMode(string product, int steps)
    {
        Assert.Contains("Level Intro", ChooseMode(product, true, steps));
        Assert.Equal("Level01", SceneManager.ActiveSceneName);
        RunUntil(() => LevelSupport.State() == State.Targets, 15f);
    }

    /// The ship on its last energy meets a horde that the surge sent: its collision takes the energy; frames until the
    /// game-over menu has slid in.
    static void CrashIntoHorde()
    {
        RunUntil(() => UnityEngine.Object.FindObjectsOfType<Horde>().Length > 0, 5f);
        Horde horde = UnityEngine.Object.FindObjectsOfType<Horde>().First();
        Player.CurrentEnergy = 1;
        LevelSupport.Ship.transform.position = horde.transform.position;
        Run("wait 0.05");
        Assert.Equal(0, Player.CurrentEnergy);
        Run("wait 6");
        Assert.Equal(State.GameOver, LevelSupport.State());
        Assert.True(Menu("GameOverMenu").IsSelected);
    }

    [Fact]
    public void SurvivalSurgesUntilTheEnergyIsGoneThenRecordsTheTimeAndEndsAtTheTitle()
    {
        StartMode(StoreManager.kProductIDSurvival, 1);
        Assert.Equal(GameGlobals.GameMode.Horde, Player.GameMode);
        Assert.Empty(LevelSupport.Targets());
        Run("wait 3");
        Assert.Equal(State.Targets, LevelSupport.State());
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Horde>());

        CrashIntoHorde();
        int time = (int)Player.CurrentTimer;
        Assert.True(time >= 3);
        Run("wait 1");
        Assert.Equal(time, (int)Player.CurrentTimer);
        Run("DownArrow", "Return", "wait 2");
        Assert.Equal("Title", SceneManager.ActiveSceneName);
        PlayerSettingManager.Instance.Load(GameGlobals.PlayerNumber, () => { });
        Assert.Equal(time, Record(GameGlobals.GameMode.Horde, 1).BestTime);
    }

    [Fact]
    public void BossRunBringsTheBossAtOnceWithBonusesForItsDamageAndAWinGoesToLevelComplete()
    {
        StartMode(StoreManager.kProductIDBossRun, 2);
        Assert.Equal(GameGlobals.GameMode.BossRun, Player.GameMode);
        RunUntil(() => LevelSupport.State() == State.BossBattle, 3f);
        Assert.Equal(State.BossBattle, LevelSupport.State());
        Run("wait 5"); // the camera's tour of the boss, which ends in the battle again

        Armour boss = LevelSupport.Gameplay.BossObjects.Single();
        while (!boss.destroyed)
        {
            boss.TakeDamage(1);
            UnityHost.Step();
        }
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<PowerUp>());
        RunUntil(() => LevelSupport.State() == State.BossDestroyed, 1f);
        Assert.Equal(State.BossDestroyed, LevelSupport.State());
        RunUntil(() => SceneManager.ActiveSceneName == "LevelComplete", 20f);
        Assert.Equal("LevelComplete", SceneManager.ActiveSceneName);
    }
}
