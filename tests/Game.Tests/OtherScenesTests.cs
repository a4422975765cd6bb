// Tests for the start's boot splash, help, leaderboard and credits scenes, driven through their own setups and keys,
// then the leaderboard's rules: page bounds (one extra row fetched to tell that more pages follow) and the error path.
using System.Linq;
using GooglePlayGames;
using HSGlobals;
using HyperSentinel;
using HyperSentinel.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSupport;

namespace Game.Tests
{
    public class OtherScenesTests
    {
        /// <summary>
        /// This is the board the leaderboard opens on: scores on it show with no option change,
        /// while scores on other boards stay hidden until the options pick them.
        /// </summary>
        const string Board = "arcade_normal_1a";

        static void Load(string scene)
        {
            // Fresh clears the host, data folder and game statics before the scene loads, so no
            // test sees another test's objects or scores.
            TestSupport.Fresh();
            SceneManager.LoadScene(scene);
        }

        static void Tap(string key)
        {
            // The two steps after the tap let the key be read and the scene react before the
            // caller asserts.
            UnityHost.TapKey(key);
            UnityHost.Step();
            UnityHost.Step();
        }

        static void SignIn()
        {
            // Each leaderboard test calls this right after loading and before running any time, so
            // the board's first fetch happens with the local user signed in.
            PlayGamesPlatform.Activate();
            PlayGamesPlatform.Instance.Authenticate(null, false);
        }

        /// <summary>
        /// This is the logo sprite's alpha: 0 when fully faded out and 1 when fully shown.
        /// </summary>
        static float Alpha(string logo) { return GameObject.Find(logo).GetComponent<SpriteRenderer>().color.a; }

        [Fact]
        public void SplashFadesTheLogosThenLoadsTheTitle()
        {
            Load(Program.FirstScene);
            // At 1.5 s the first logo is fully shown and the second has not started. By 8 s (1.5 +
            // 6.5) the first has faded and the third is full, yet the boot scene is still active.
            // The title loads by 11 s.
            UnityHost.RunSeconds(1.5f);
            Assert.Equal(1f, Alpha("dalrobex"), 3);
            Assert.Equal(0f, Alpha("jallera"), 3);
            UnityHost.RunSeconds(6.5f);
            Assert.Equal(0f, Alpha("dalrobex"), 3);
            Assert.Equal(1f, Alpha("fractures"), 3);
            Assert.Equal(Program.FirstScene, SceneManager.ActiveSceneName);
            UnityHost.RunSeconds(3f);
            Assert.Equal("Scenes/Title", SceneManager.ActiveSceneName);
        }

        [Fact]
        public void HelpPagesStepWithAAndBAndLeaveForTheTitle()
        {
            Load("Help");
            UnityHost.RunSeconds(1f);
            Assert.NotNull(GameObject.Find("HelpPage-howtoplay(Clone)"));
            // Space, M and Escape each act on the page within the two frames of a tap; Escape
            // steps back from enemies to howtoplay.
            Tap("Space");
            Assert.Null(GameObject.Find("HelpPage-howtoplay(Clone)"));
            Assert.NotNull(GameObject.Find("HelpPage-enemies(Clone)"));
            Tap("Escape");
            Assert.NotNull(GameObject.Find("HelpPage-howtoplay(Clone)"));
            // From howtoplay, M steps forward through the remaining three pages in order and ends
            // on scoring.
            foreach (string page in new[] { "enemies", "powerups", "scoring" })
            {
                Tap("M");
                Assert.NotNull(GameObject.Find("HelpPage-" + page + "(Clone)"));
            }
            // On the last page Space leaves the help instead of stepping, and the Title scene is
            // active a second later.
            Tap("Space");
            UnityHost.RunSeconds(1f);
            Assert.Equal("Title", SceneManager.ActiveSceneName);
        }

        [Fact]
        public void LeaderboardShowsAReportedScoreBestFirstWithThePlayersRow()
        {
            Load("Leaderboard");
            SignIn();
            // The rival's 2500 outranks the player's 1500, which reaches the board only through
            // RefreshHiScore on the current score. The rows are ordered best first as "position
            // score name".
            PlayGamesPlatform.AddOtherPlayerScore(Board, "rival", "Rival", 2500);
            PlayerSettings player = new PlayerSettings();
            player.CurrentScore = 1500;
            player.RefreshHiScore();
            UnityHost.RunSeconds(1f);
            Assert.Equal(new[] { "1 2500 Rival", "2 1500 Player" }, Rows());
            // The YourPosition bar repeats the player's own row separately from the board body.
            ScoreBar own = GameObject.Find("YourPosition").transform.Find("ScoreBar").GetComponent<ScoreBar>();
            Assert.Equal("2", Cell(own, "Pos"));
            Assert.Equal("1500", Cell(own, "Score"));
        }

        [Fact]
        public void LeaderboardOptionsRequestTheMatchingBoardAndBackFadesToTitle()
        {
            Load("Leaderboard");
            SignIn();
            PlayGamesPlatform.AddOtherPlayerScore("arcade_normal_1b", "a", "Second", 700);
            PlayGamesPlatform.AddOtherPlayerScore("arcade_hard_1b", "b", "Hard", 900);
            UnityHost.RunSeconds(1f);
            // Both scores sit on other boards, so the board opened first shows no rows.
            Assert.Empty(Rows());
            // Right on the first option moves to the next board, arcade_normal_1b, where only the
            // 700 shows.
            Tap("RightArrow");
            UnityHost.RunSeconds(1f);
            Assert.Equal(new[] { "1 700 Second" }, Rows());
            // Two Downs reach the skill option, and Right there sets Hard, so the board fetched
            // becomes arcade_hard_1b.
            Tap("DownArrow");
            UnityHost.RunSeconds(0.5f);
            Tap("DownArrow");
            UnityHost.RunSeconds(0.5f);
            Tap("RightArrow");
            UnityHost.RunSeconds(1f);
            Assert.Equal(GameGlobals.SkillLevel.Hard, Object.FindObjectOfType<LeaderboardLoader>().SkillLevel);
            Assert.Equal(new[] { "1 900 Hard" }, Rows());
            Tap("Escape");
            UnityHost.RunSeconds(1f);
            Assert.Equal("Title", SceneManager.ActiveSceneName);
        }

        [Fact]
        public void CreditsScrollFasterWithTheSpeedKeyStopAtTheEndAndGoBack()
        {
            Load("Credits");
            UnityHost.RunSeconds(0.5f);
            Transform roller = GameObject.Find("Roller").transform;
            float y = roller.localPosition.y;
            UnityHost.RunSeconds(1f);
            // Normal scrolling moves the roller 100 units in one second.
            Assert.Equal(100f, roller.localPosition.y - y, 0);
            y = roller.localPosition.y;
            UnityHost.PressKey("Space");
            UnityHost.RunSeconds(1f);
            UnityHost.ReleaseKey("Space");
            // Holding Space roughly doubles the speed; the range allows for the frames around the
            // press and the release.
            Assert.InRange(roller.localPosition.y - y, 195f, 201f);
            UnityHost.RunSeconds(15f);
            y = roller.localPosition.y;
            // After 15 more seconds the roller has stopped near 1301, and a further second leaves
            // it exactly where it was.
            Assert.InRange(y, 1300f, 1302f);
            UnityHost.RunSeconds(1f);
            Assert.Equal(y, roller.localPosition.y);
            Tap("Escape");
            UnityHost.RunSeconds(1f);
            Assert.Equal("Title", SceneManager.ActiveSceneName);
        }

        [Fact]
        public void LeaderboardPagesFetchOneExtraRowToKnowMorePagesFollow()
        {
            Load("Leaderboard");
            SignIn();
            for (int i = 1; i <= 12; i++)
                PlayGamesPlatform.AddOtherPlayerScore(Board, "p" + i, "P" + i, 1000 - i);
            UnityHost.RunSeconds(1f);
            LeaderboardLoader loader = Object.FindObjectOfType<LeaderboardLoader>();
            // The first page holds ten rows, and the eleventh score fetched is what lets
            // MoveNextPage return true.
            Assert.Equal(Enumerable.Range(1, 10).Select(i => i + " " + (1000 - i) + " P" + i), Rows());
            Assert.False(loader.MovePreviousPage());
            Assert.True(loader.MoveNextPage());
            loader.DisplayLeaderboard();
            UnityHost.RunSeconds(0.5f);
            // Page two holds only P11 (989) and P12 (988), so there is no next page. MovePrevious
            // works again from here.
            Assert.Equal(new[] { "11 989 P11", "12 988 P12" }, Rows());
            Assert.False(loader.MoveNextPage());
            Assert.True(loader.MovePreviousPage());
        }

        [Fact]
        public void LeaderboardWithoutTheServiceShowsTheNoServicePromptAndReturnsToTitle()
        {
            Load("Leaderboard");
            // The localizations are loaded so the expected prompt text can be looked up below.
            SceneUtils.LoadLocalizations();
            SignIn();
            PlayGamesPlatform.ServiceAvailable = false;
            UnityHost.RunSeconds(1f);
            Assert.True(GameGlobals.IsSystemPromptDisplayed);
            // Showing the prompt sets the time scale to 0, which pauses the game while the prompt
            // is up.
            Assert.Equal(0f, Time.timeScale);
            GameObject prompt = GameObject.FindGameObjectWithTag("SystemPrompt");
            // The prompt draws each character as a leaf sprite named by that character. The text
            // is the leaf names joined, with spaces dropped on both sides before comparing.
            string shown = string.Concat(prompt.transform.Find("CharSprite").GetComponentsInChildren<SpriteRenderer>()
                .Where(r => r.transform.childCount == 0).Select(r => r.name));
            Assert.Equal(LocalizationManager.Instance.Value("leaderboard-error_noservice").Replace(" ", ""), shown.Replace(" ", ""));
            // Space dismisses the prompt and the leaderboard goes back to the title.
            Tap("Space");
            UnityHost.RunSeconds(1f);
            Assert.False(GameGlobals.IsSystemPromptDisplayed);
            Assert.Equal("Title", SceneManager.ActiveSceneName);
        }
    }
}
