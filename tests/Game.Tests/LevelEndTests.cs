// The scenes after play, through the start's own setups and keys: the level-complete tally after a won level and the
// end-game score; then their rules (bonus sums, first-clear messages, the last level, medals kept, 100 % achievements).
using System.Linq;
using HSGlobals;
using UnityEngine;
using UnityEngine.Purchasing;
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
    static void WinLevel(int level, int score, float time, int aliennoidKills = 0, LevelAggregates play = null)
    {
        Player.CurrentLevel = level;
        Player.StartNewGame(level);
        if (play != null)
            Player.CurrentLevelAggregates = play;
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
        LevelSupport.RunUntil(() => LevelSupport.State() == State.Targets, 15f);
        Object.Destroy(AttackDirector.instance.gameObject); // no formations, one rammed whole would add its bonus
        LevelSupport.DestroyTargets();
        LevelSupport.RunUntil(() => LevelSupport.State() == State.BossBattle, 15f);
        foreach (Armour part in LevelSupport.Gameplay.BossObjects.ToArray())
            part.TakeDamage(part._HitsToKill);
        Run("wait 15");
        Assert.Equal("LevelComplete", SceneManager.ActiveSceneName);
        Assert.Equal(100.0, GooglePlayGames.PlayGamesPlatform.GetAchievementProgress("ACHIEVEMENT_ID_ARCADE_PLAYER"));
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

    static LevelAggregates Play(int formations, int dodges, int timesInRed, int boosts)
    {
        LevelAggregates play = new LevelAggregates();
        play.FormationsDestroyed = formations;
        play.EnemiesDodged = dodges;
        play.NoOfTimesInRedHealth = timesInRed;
        play.SpeedBoosts = boosts;
        return play;
    }

    [Fact]
    public void TheFourBonusesAddUpIntoTheScore()
    {
        AtTitle();
        // Level 8: 2000; 3 formations: 1000; 250 s of 195 allowed: 2871 down to the 1000 step, 2000; skill 750 + 200 + 750.
        WinLevel(8, 100, 250f, 0, Play(3, 4, 1, 5));
        Run("wait 25");
        Assert.Equal(100 + 2000 + 1000 + 2000 + 1700, Player.CurrentScore);
        // Level 2: 600; 6 formations: 2000; twice the allowed 80 s gives 0, shown as 250; skill 1500 + 0 + 1250.
        WinLevel(2, 0, 160f, 0, Play(6, 11, 3, 10));
        Run("wait 25");
        Assert.Equal(600 + 2000 + 250 + 2750, Player.CurrentScore);
        // Survival, past twice the allowed time: the full 4000; skill 0 + 50 + 250.
        Player.SetGameMode(GameGlobals.GameMode.Horde);
        WinLevel(1, 0, 100f, 0, Play(0, 0, 2, 2));
        Run("wait 25");
        Assert.Equal(500 + 0 + 4000 + 300, Player.CurrentScore);
    }

    [Fact]
    public void TheModesAndSectorUnlockedShowOnlyOnAFirstClear()
    {
        AtTitle();
        Player.MissionRecords.SetArcadeMissionComplete(1, GameGlobals.SkillLevel.Normal);
        Player.MissionRecords.SetArcadeMissionComplete(2, GameGlobals.SkillLevel.Normal);
        WinLevel(3, 0, 30f);
        Run("wait 9");
        Assert.Equal(new[] { "levelcomplete", "newmodesunlocked", "newsectorunlocked" }, Shown().Where(t => t.StartsWith("new") || t == "levelcomplete").OrderBy(t => t));
        Assert.True(Player.MissionRecords.ArcadeMissionData(GameGlobals.SkillLevel.Normal)[3].IsUnlocked);

        WinLevel(3, 0, 30f);
        Run("wait 1");
        Assert.Contains("levelcleared", Shown());
        Assert.Contains("welldone", Shown());
        Run("wait 5");
        Assert.Contains("bonusscores", Shown());
        Assert.DoesNotContain(Shown(), t => t.StartsWith("new") || t == "levelcomplete");
    }

    [Fact]
    public void TheLastLevelGoesToTheEndScoreAndThenTheCredits()
    {
        AtTitle();
        WinLevel(12, 0, 30f);
        Run("wait 24", "Space", "wait 1.5");
        Assert.Equal("EndGameScore", SceneManager.ActiveSceneName);
        Assert.True(Player.WasGameJustCompleted);
        Run("wait 1", "Space", "wait 1.5");
        Assert.Equal("Credits", SceneManager.ActiveSceneName);
    }

    [Fact]
    public void BEndsTheGameWithTheScoreOnTheLeaderboardAndAMedalWonInPlayKeptAfterARestart()
    {
        AtTitle();
        WinLevel(1, 1000, 30f, 4);
        Run("wait 26", "Escape", "wait 1.5");
        Assert.Equal("EndGameScore", SceneManager.ActiveSceneName);
        Run("wait 1", "Space", "wait 3", "DownArrow", "Return", "wait 2");
        Assert.Equal("Leaderboard", SceneManager.ActiveSceneName);
        Assert.Equal(new[] { "1 6700 Player" }, GameObject.Find("ScoreboardBody").GetComponentsInChildren<ScoreBar>()
            .Select(b => string.Join(" ", new[] { "Pos", "Score", "Name" }.Select(c => b.transform.Find(c).GetComponent<UnityEngine.UI.Text>().text))));

        Restart();
        // The end score moved the player on to level 2, the next unlocked, and saved it.
        Assert.Equal(2, Player.CurrentLevel);
        Assert.True(Player.IsMedalAchieved(1, 1));
        Assert.True(Player.IsMedalAchieved(1, 2));
        Assert.False(Player.IsMedalAchieved(1, 3));
    }

    /// Survival and Boss Run bought by the test's own calls, every mission of the three skills and every medal recorded
    /// but Normal's arcade levels 11 and 12: level 11 won leaves Normal one mission short; level 12 won makes Normal,
    /// and everything, 100 %.
    [Fact]
    public void TheLastMissionOfASkillAndOfEverythingUnlocksTheir100PercentAchievements()
    {
        AtTitle();
        UnityPurchasing.TestCompletePurchase(StoreManager.kProductIDSurvival);
        UnityPurchasing.TestCompletePurchase(StoreManager.kProductIDBossRun);
        foreach (GameGlobals.SkillLevel skill in new[] { GameGlobals.SkillLevel.Normal, GameGlobals.SkillLevel.Hard, GameGlobals.SkillLevel.Retrogamer })
            for (int level = 1; level <= 12; level++)
            {
                if (skill != GameGlobals.SkillLevel.Normal || level < 11)
                    Player.MissionRecords.SetArcadeMissionComplete(level, skill);
                Player.MissionRecords.SetBossRunMissionComplete(level, skill);
                Player.MissionRecords.SetHordeMissionComplete(level, skill);
                for (int medal = 1; medal <= 5; medal++)
                    GameGlobals.medalManager.medalsRecord.SetMedalOwnedByIndex(level, medal);
            }

        WinLevel(11, 0, 30f);
        Run("wait 1");
        Assert.Equal(0.0, GooglePlayGames.PlayGamesPlatform.GetAchievementProgress("ACHIEVEMENT_ID_COMPLETE_NORMAL"));
        Assert.Equal(0.0, GooglePlayGames.PlayGamesPlatform.GetAchievementProgress("ACHIEVEMENT_ID_COMPLETE_HYPER"));

        WinLevel(12, 0, 30f);
        Run("wait 1");
        Assert.Equal(100.0, GooglePlayGames.PlayGamesPlatform.GetAchievementProgress("ACHIEVEMENT_ID_COMPLETE_NORMAL"));
        Assert.Equal(100.0, GooglePlayGames.PlayGamesPlatform.GetAchievementProgress("ACHIEVEMENT_ID_COMPLETE_HYPER"));
        Assert.Equal(0.0, GooglePlayGames.PlayGamesPlatform.GetAchievementProgress("ACHIEVEMENT_ID_COMPLETE_HARD"));
    }
}
