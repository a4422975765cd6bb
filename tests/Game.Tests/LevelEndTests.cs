// The scenes after play, through the start's own setups and keys: the level-complete tally after a won level and the
// end-game score; then their rules (bonus sums, first-clear messages, the last level, medals kept).
using System.Linq;
using HSGlobals;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSupport;

public class LevelEndTests
{
    /// A fresh start with a new player, past the title's "press any button" (localisation, medals and the save loaded).
    static void AtTitle()
    {
        Fresh();
        PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
        SceneManager.LoadScene("Scenes/Title");
        Run("wait 0.5", "Space", "wait 1.5");
    }

    /// The texts on screen (Charset sprites at the root), spaces dropped.
    static string[] Shown()
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name == "CharSprite")
            .Select(t => string.Concat(t.GetComponentsInChildren<Transform>().Where(c => c.childCount == 0 && c != t).Select(c => c.name)).Replace(" ", ""))
            .ToArray();
    }

    [Fact]
    public void EndGameScoreShowsTheScoreSavesTheHighScoreAndAKeyGoesToTitle()
    {
        AtTitle();
        Player.CurrentScore = 1250;
        SceneManager.LoadScene("EndGameScore");
        Run("wait 0.3", "Space");
        Assert.Equal("EndGameScore", SceneManager.ActiveSceneName);
        Run("wait 1");
        Assert.Contains("newhiscore", Shown());
        Assert.Contains("1250", Shown());
        Run("Space", "wait 1.5");
        Assert.Equal("Title", SceneManager.ActiveSceneName);
        PlayerSettingManager.Instance.Load(GameGlobals.PlayerNumber, () => { });
        Assert.Equal(1250, Player.HiScore);
    }
}
