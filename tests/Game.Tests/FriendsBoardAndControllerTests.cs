// The title scenes through the start's own setups and typed commands: the friends view of the boards, and the
// disconnected-controller guard.
using System.Linq;
using GooglePlayGames;
using HSGlobals;
using HyperSentinel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSupport;

public class FriendsBoardAndControllerTests
{
    /// <summary>
    /// Scores go on both boards below, so the friends-only filter is checked on a level board and
    /// on the overall one.
    /// </summary>
    const string GlobalBoard = "YOUR_GLOBAL_LEADERBOARD_ID";
    const string LevelBoard = "arcade_normal_1a";

    [Fact]
    public void FriendsViewShowsOnlyFriendsOnALevelBoardAndOnTheOverallBoard()
    {
        Fresh();
        SceneManager.LoadScene("Leaderboard");
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.Instance.Authenticate(null, false);
        foreach (string board in new[] { LevelBoard, GlobalBoard })
        {
            // Only the rival's entry is passed true, and the stranger's 3000 outranks it, so a
            // view that kept non-friends would show the stranger as row 1.
            PlayGamesPlatform.AddOtherPlayerScore(board, "rival", "Rival", 2500, true);
            PlayGamesPlatform.AddOtherPlayerScore(board, "stranger", "Stranger", 3000);
        }
        // The player's 1500 becomes the hi score and is expected as row 2, after the rival.
        PlayerSettings player = new PlayerSettings();
        player.CurrentScore = 1500;
        player.RefreshHiScore();
        LeaderboardLoader loader = Object.FindObjectOfType<LeaderboardLoader>();
        Run("wait 1", "DownArrow", "DownArrow", "DownArrow", "RightArrow", "wait 1");
        Assert.Equal(GameGlobals.LeaderboardType.Friends, loader.LeaderboardType);
        Assert.Equal(new[] { "1 2500 Rival", "2 1500 Player" }, Rows());
        // Moving to the overall board keeps the friends view, so the same two rows are expected
        // there.
        Run("UpArrow", "UpArrow", "UpArrow", "LeftArrow", "wait 1");
        Assert.Equal(loader.LevelNumber_Overall, loader.CurrentLevel);
        Assert.Equal(GameGlobals.LeaderboardType.Friends, loader.LeaderboardType);
        Assert.Equal(new[] { "1 2500 Rival", "2 1500 Player" }, Rows());
    }

    [Fact]
    public void UnpluggedPadShowsTheReconnectPromptAndPluggingItBackClosesIt()
    {
        Fresh();
        SceneManager.LoadScene("Scenes/Title");
        Run("wait 1", "unplug", "wait 0.5");
        Assert.True(GameGlobals.IsSystemPromptDisplayed);
        // The prompt pauses the game, and closing it must bring the time scale back to 1.
        Assert.Equal(0f, Time.timeScale);
        // The prompt's text is spelled by the names of the leaf sprites under CharSprite, and
        // spaces are dropped before the comparison.
        string shown = string.Concat(GameObject.FindGameObjectWithTag("SystemPrompt").transform.Find("CharSprite")
            .GetComponentsInChildren<SpriteRenderer>().Where(r => r.transform.childCount == 0).Select(r => r.name));
        Assert.Equal("Awirelesscontrollerhasbeendisconnected.Pleasereconnectit.", shown.Replace(" ", ""));
        Run("plug", "wait 0.5");
        Assert.False(GameGlobals.IsSystemPromptDisplayed);
        Assert.Equal(1f, Time.timeScale);
    }
}
