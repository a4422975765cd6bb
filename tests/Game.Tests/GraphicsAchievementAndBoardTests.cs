// Graphics stepping, the survival achievement, the global board.
using System;
using System.IO;
using GooglePlayGames;
using HSGlobals;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class GraphicsAchievementAndBoardTests
{
    [Fact]
    public void GraphicsSettingStepsRightAndLeft()
    {
        // Reset gives each test a fresh host; the StoreManager and completed retro graphics
        // purchase set up the store state the graphics steps run with.
        UnityHost.Reset();
        new StoreManager();
        UnityPurchasing.TestCompletePurchase(StoreManager.kProductIDRetroGraphics);
        var settings = new GameObject("Settings").AddComponent<SettingsOptionsRun>();
        var player = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber);
        player.GraphicsMode = GameGlobals.GraphicsMode.Standard;

        settings.OptionRight(GameGlobals.MenuOptionType.Graphics);
        // With that purchase made, stepping from Standard goes right to CRT and left to C64.
        Assert.Equal(GameGlobals.GraphicsMode.CRT, player.GraphicsMode);
        settings.OptionLeft(GameGlobals.MenuOptionType.Graphics);
        Assert.Equal(GameGlobals.GraphicsMode.Standard, player.GraphicsMode);
        settings.OptionLeft(GameGlobals.MenuOptionType.Graphics);
        Assert.Equal(GameGlobals.GraphicsMode.C64, player.GraphicsMode);
    }

    [Fact]
    public void SurvivalLegendReachesThePlatform()
    {
        UnityHost.Reset();
        // The platform is activated and authenticated so achievement progress reaches it.
        PlayGamesPlatform.Activate().Authenticate(null, false);

        // A best time of 240 is expected to set the survival achievement to 100.
        GameGlobals.gameEvent.SendBestTimeEvent(240);

        Assert.Equal(100.0, PlayGamesPlatform.GetAchievementProgress("ACHIEVEMENT_ID_HIGH_SCORE_HORDE"));
    }

    [Fact]
    public void LeaderboardLoaderRequestsTheGlobalBoardByDefault()
    {
        UnityHost.Reset();
        PlayGamesPlatform.Activate().Authenticate(null, false);
        // These are the objects the loader finds by tag and name: a tagged sound manager, and a
        // scoreboard body with a RectTransform and a "Loading" child.
        new GameObject("Sound") { tag = "SoundManager" }.AddComponent<MusicPlayer>();
        var body = new GameObject("Body") { tag = GameGlobals.GameObjectTags.ScoreboardBody };
        body.AddComponent<RectTransform>();
        new GameObject("Loading").transform.SetParent(body.transform);
        body.AddComponent<ScoreboardBody>();
        var loader = new GameObject("Leaderboards").AddComponent<LeaderboardLoader>();
        // Setting CurrentLevel to the overall level number selects the overall board.
        loader.CurrentLevel = loader.LevelNumber_Overall;

        // The download logs the board it fetched (DownloadLeaderboard writes "PlayerScore:...,<board id>").
        var log = new StringWriter();
        var stdout = Console.Out;
        // Console output is captured to see which board was requested; finally restores the real
        // output even if the load throws.
        Console.SetOut(log);
        try { loader.DisplayLeaderboard(); UnityHost.Step(); }
        finally { Console.SetOut(stdout); }

        Assert.Contains("RequestScoreboardGlobal", log.ToString());
        // The leading comma ties the id to the logged board field.
        Assert.Contains(",YOUR_GLOBAL_LEADERBOARD_ID", log.ToString());
    }
}
