// The scenes after play, through the start's own setups and keys: the level-complete tally after a won level and the
// end-game score; then their rules (bonus sums, first-clear messages, the last level, medals kept).
using System.Linq;
using HSGlobals;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSupport;
using State = GameplayManager.GameplayState;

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

    /// As a new start of the game with the same data folder, past the title's "press any button".
    static void Restart()
    {
        string dir = Application.persistentDataPath;
        UnityHost.Reset();
        Application.persistentDataPath = dir;
        InitialEngagementPrompt._firstLaunchOrRelaunch = true;
        GameGlobals.medalManager.medalsRecord.SetStorage(MedalsRecord.CreateStorage());
        PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
        SceneManager.LoadScene("Scenes/Title");
        Run("wait 0.5", "Space", "wait 1.5");
    }

    /// The text the newest Charset sprite under the object spells.
    static string Text(string path)
    {
        Transform text = GameObject.Find(path).transform.Cast<Transform>().Last(t => t.name == "CharSprite");
        return string.Concat(text.GetComponentsInChildren<Transform>().Where(t => t.childCount == 0 && t != text).Select(t => t.name)).Replace(" ", "");
    }

    /// The texts on screen (Charset sprites at the root), spaces dropped.
    static string[] Shown()
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name == "CharSprite")
            .Select(t => string.Concat(t.GetComponentsInChildren<Transform>().Where(c => c.childCount == 0 && c != t).Select(c => c.name)).Replace(" ", ""))
            .ToArray();
    }

    /// What a won level leaves (as the level's own code does it until the levels can be won here): the mission select's
    /// StartNewGame, the level intro's LevelStartEvent, what play adds (kills through the event bus, score, time),
    /// the destroyed boss's LevelCompleteEvent; then LevelComplete, as the destruct sequence's end loads it.
    static void WinLevel(int level, int score, float time, int aliennoidKills = 0)
    {
        Player.CurrentLevel = level;
        Player.StartNewGame(level);
        GameGlobals.gameEvent.SendLevelStartEvent(level);
        for (int i = 0; i < aliennoidKills; i++)
            GameGlobals.gameEvent.SendEnemyDestroyedEvent(Vector2.zero, EntityType.Aliennoid);
        Player.CurrentScore += score;
        Player.CurrentTimer = time;
        GameGlobals.gameEvent.SendLevelCompleteEvent(level, Player.GameMode);
        SceneManager.LoadScene("LevelComplete");
    }

    [Fact]
    public void Level1WonInPlayIsTalliedAndAGoesOnToLevel2SavingTheProgress()
    {
        AtTitle();
        Run("Return", "wait 1", "Return", "wait 3");
        for (int i = 0; i < 60 * 15 && LevelSupport.State() != State.Targets; i++)
            UnityHost.Step();
        LevelSupport.DestroyTargets();
        Assert.Equal(State.BossIntro, LevelSupport.State());
        // No boss on this branch yet: the state its last piece's fall sets; the warp-out and destruct sequence follow.
        LevelSupport.Game.CurrentState = State.BossDestroyed;
        Run("wait 15");
        Assert.Equal("LevelComplete", SceneManager.ActiveSceneName);
        Run("wait 4");
        Assert.Contains("levelcomplete", Shown());
        Run("wait 5");
        Assert.Equal("speedstar", Text("MedalInfoPanel/MedalTitle"));
        int score = Player.CurrentScore;
        Run("wait 14");
        // Bonuses: level 500, formation 0, time 4000 (inside 40 s), skill 1200 (never in red health).
        Assert.Equal(score + 5700, Player.CurrentScore);
        Assert.Equal(Player.CurrentScore, Player.HiScore);
        Run("Space", "wait 1.5");
        Assert.Equal("Level02", SceneManager.ActiveSceneName);

        Restart();
        Run("Return", "wait 1");
        Assert.Equal(2, Player.CurrentLevel);
        Assert.True(Player.MissionRecords.ArcadeMissionData(GameGlobals.SkillLevel.Normal)[0].IsCompleted);
        Assert.True(Player.IsMedalAchieved(1, 2));
        Assert.Equal("L2%", Text("MissionPanel/LevelCompletion"));
        Assert.Equal("M1%", Text("MissionPanel/MedalCompletion"));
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
