// Tests for issue 10's mends that change what a job does: graphics stepping, the survival achievement, the global board.
using System.Linq;
using GooglePlayGames;
using HSGlobals;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class NameMendTests
{
    [Fact]
    public void GraphicsSettingStepsRightAndLeft()
    {
        UnityHost.Reset();
        new StoreManager();
        UnityPurchasing.TestCompletePurchase(StoreManager.kProductIDRetroGraphics);
        var settings = new GameObject("Settings").AddComponent<SettingsOptionsRun>();
        var player = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber);
        player.GraphicsMode = GameGlobals.GraphicsMode.Standard;

        settings.OptionRight(GameGlobals.MenuOptionType.Graphics);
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
        PlayGamesPlatform.Activate().Authenticate(null, false);

        GameGlobals.gameEvent.SendBestTimeEvent(240);

        Assert.Equal(100.0, PlayGamesPlatform.GetAchievementProgress("ACHIEVEMENT_ID_HIGH_SCORE_HORDE"));
    }

    [Fact]
    public void LeaderboardLoaderRequestsTheGlobalBoardByDefault()
    {
        UnityHost.Reset();
        PlayGamesPlatform.Activate().Authenticate(null, false);
        PlayGamesPlatform.AddOtherPlayerScore("YOUR_GLOBAL_LEADERBOARD_ID", "p2", "Ace", 900);
        new GameObject("Sound") { tag = "SoundManager" }.AddComponent<MusicPlayer>();

        var bar = new GameObject("ScoreBar");
        bar.AddComponent<RectTransform>();
        new GameObject("Name").AddComponent<Text>().transform.SetParent(bar.transform);
        bar.AddComponent<ScoreBarRotator>();
        var barPrefab = bar.AddComponent<ScoreBar>();

        var body = new GameObject("Body") { tag = GameGlobals.GameObjectTags.ScoreboardBody };
        body.AddComponent<RectTransform>();
        new GameObject("Loading").transform.SetParent(body.transform);
        body.AddComponent<ScoreboardBody>().ScoreBarPrefab = barPrefab;

        var loader = new GameObject("Leaderboards").AddComponent<LeaderboardLoader>();
        loader.CurrentLevel = loader.LevelNumber_Overall;
        loader.DisplayLeaderboard();

        var names = body.GetComponentsInChildren<Text>(true).Select(t => t.text).ToList();
        Assert.Contains("Ace", names);
    }
}
