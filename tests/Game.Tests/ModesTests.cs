// Survival and Boss Run: bought by the test's own purchase call, level 1 cleared in arcade, chosen and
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
    static LevelMissionData Record(GameGlobals.GameMode mode, int level)
    {
        GameGlobals.SkillLevel skill = GameGlobals.SkillLevel.Normal;
        if (mode == GameGlobals.GameMode.Horde)
            return Player.MissionRecords.HordeMissionData(skill)[level - 1];
        return Player.MissionRecords.BossRunMissionData(skill)[level - 1];
    }

    /// Runs the commands and returns what the code logged meanwhile.
    static string Logged(params string[] commands)
    {
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        Console.SetOut(log);
        try { Run(commands); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// A fresh start past the title's "press any button", the product bought by the test's own call.
    static void AtTitle(string product)
    {
        Fresh();
        PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
        SceneManager.LoadScene("Scenes/Title");
        Run("wait 0.5", "Space", "wait 1.5");
        UnityPurchasing.TestCompletePurchase(product);
    }

    /// In mission select: Mode moved right the given steps from Arcade (1 Survival, 2 Boss Run), then Start mission.
    /// Returns what was logged meanwhile.
    static string ChooseMode(int steps)
    {
        Run("DownArrow", "DownArrow");
        for (int i = 0; i < steps; i++)
            Run("RightArrow");
        return Logged("UpArrow", "UpArrow", "Return", "wait 3");
    }

    /// The mode bought, level 1 cleared, the mode started in mission select; frames until the ship is in play.
    static void StartMode(string product, int steps)
    {
        AtTitle(product);
        Player.MissionRecords.SetArcadeMissionComplete(1, GameGlobals.SkillLevel.Normal);
        Run("Return", "wait 1");
        Assert.Contains("Level Intro", ChooseMode(steps));
        Assert.Equal("Level01", SceneManager.ActiveSceneName);
        LevelSupport.RunUntil(() => LevelSupport.State() == State.Targets, 15f);
    }

    /// A horde that the surge sent, inside the world (where the ship can be) and grown to its size, or null.
    static Horde LiveHorde()
    {
        return UnityEngine.Object.FindObjectsOfType<Horde>().FirstOrDefault(h => h.transform.localScale.x > 0.99f
            && Mathf.Abs(h.transform.position.x) < GameWorld.instance.maxBounds.x - 50f);
    }

    /// The ship on its last energy meets a horde that the surge sent: its collision takes the energy; frames until the
    /// game-over menu has slid in.
    static void CrashIntoHorde()
    {
        Player.CurrentEnergy = 1;
        // Another horde if a hit by the way has just left the ship its moment of grace.
        for (int i = 0; i < 3 && Player.CurrentEnergy > 0; i++)
        {
            LevelSupport.RunUntil(() => LiveHorde() != null, 10f);
            LevelSupport.Ship.transform.position = LiveHorde().transform.position;
            Run("wait 0.05");
        }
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
        LevelSupport.RunUntil(() => LevelSupport.State() == State.BossBattle, 3f);
        Assert.Equal(State.BossBattle, LevelSupport.State());
        Run("wait 5"); // the camera's tour of the boss, which ends in the battle again

        Armour boss = LevelSupport.Gameplay.BossObjects.Single();
        while (!boss.destroyed)
        {
            boss.TakeDamage(1);
            UnityHost.Step();
        }
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<PowerUp>());
        LevelSupport.RunUntil(() => LevelSupport.State() == State.BossDestroyed, 1f);
        Assert.Equal(State.BossDestroyed, LevelSupport.State());
        LevelSupport.RunUntil(() => SceneManager.ActiveSceneName == "LevelComplete", 20f);
        Assert.Equal("LevelComplete", SceneManager.ActiveSceneName);
    }

    /// Start mission refused: the reject sound, the play option drawn locked (grey), still in mission select.
    static void Refused(string log)
    {
        Assert.DoesNotContain("Level Intro", log);
        Assert.True(GameObject.Find("SoundManager/OptionReject").GetComponent<AudioSource>().isPlaying);
        Transform text = GameObject.Find("OptionMissionPlay").transform.Cast<Transform>().Last(t => t.name == "CharSprite");
        Assert.All(text.GetComponentsInChildren<SpriteRenderer>().Where(r => r.transform != text), r => Assert.Equal(ColourHelper.GrayColour, r.color));
        Assert.True(Menu("MenuMissionSelect").IsSelected);
    }

    [Fact]
    public void AModeIsRefusedUntilItsArcadeLevelIsClearedAndItIsBought()
    {
        AtTitle(StoreManager.kProductIDSurvival);
        Run("Return", "wait 1");
        Refused(ChooseMode(1));

        Player.MissionRecords.SetArcadeMissionComplete(1, GameGlobals.SkillLevel.Normal);
        Refused(ChooseMode(1));
        Assert.Equal(GameGlobals.GameMode.BossRun, Player.GameMode);
    }

    [Fact]
    public void SurvivalCompletesTheLevelOnlyPastItsGoalWhichTheBestTimeRaises()
    {
        StartMode(StoreManager.kProductIDSurvival, 1);
        LevelMissionData record = Record(GameGlobals.GameMode.Horde, 1);
        Assert.Equal(60f, LevelSupport.Gameplay.SurvivalModeTimeGoal());
        record.BestTime = 80;
        Assert.Equal(81f, LevelSupport.Gameplay.SurvivalModeTimeGoal());
        record.BestTime = 0;
        CrashIntoHorde();
        int best = record.BestTime;
        Assert.InRange(best, 1, 59);
        Assert.False(record.IsCompleted);

        // Retry, the scene's own goal shortened (to keep play short): past it and past the best time, the level is won.
        Run("Return", "wait 2");
        LevelSupport.RunUntil(() => LevelSupport.State() == State.Targets, 15f);
        LevelSupport.Gameplay.SurvivalModeCompletionTimeGoal = 1f;
        LevelSupport.RunUntil(() => Player.CurrentTimer > best + 1.5f, 10f);
        CrashIntoHorde();
        Assert.True(record.IsCompleted);
        Assert.True(record.BestTime > best);
    }

    /// Level 1 won in Boss Run (as the destruct sequence's end loads LevelComplete), then A (M) pressed until the tally
    /// is through and it leaves. Returns the scene it went to.
    static string BossRunWonThenA()
    {
        Player.SetGameMode(GameGlobals.GameMode.BossRun);
        Player.CurrentLevel = 1;
        Player.StartNewGame(1);
        SceneManager.LoadScene("LevelComplete");
        for (int i = 0; i < 30 && SceneManager.ActiveSceneName == "LevelComplete"; i++)
            Run("M", "wait 0.5");
        return SceneManager.ActiveSceneName;
    }

    [Fact]
    public void BossRunGoesOnToTheNextLevelOnlyWhenItIsUnlockedForBossRun()
    {
        AtTitle(StoreManager.kProductIDBossRun);
        Player.MissionRecords.SetArcadeMissionComplete(1, GameGlobals.SkillLevel.Normal);
        Assert.Equal("EndGameScore", BossRunWonThenA());

        Player.MissionRecords.SetArcadeMissionComplete(2, GameGlobals.SkillLevel.Normal);
        Assert.Equal("Level02", BossRunWonThenA());
        Assert.Equal(2, Player.CurrentLevel);
    }
}
