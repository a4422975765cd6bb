/*
 * Provides one lazily created, lock-guarded LeaderboardController that wraps a PlatformLeaderBoard
 * and exposes it through the ILeaderboard interface. A helper packs mode, skill and level into one
 * numeric ranking category, and ScoreItem is a simple row type for score results.
 */
using HyperSentinel.Leaderboard;
namespace HyperSentinel.Leaderboard
{
    public static class LeaderboardUtils
    {
        public const uint _GlobalScoreCatergory = 0;
        /// <summary>
        /// Each mode value spans 3 × 24 = 72 categories and each skill value 24; level is 1-based
        /// and the result starts at 1, leaving 0 to the global category. Example: mode cast to 1,
        /// skill cast to 2 and level 5 give 1 + 72 + 48 + 4 = 125.
        /// </summary>
        public static uint GetNXRankingCatergory(HSGlobals.GameGlobals.GameMode mode, HSGlobals.GameGlobals.SkillLevel skillLevel, int gameLevel)
        {
            int modeStart = 3; // Modes:Arcade, BossRun, Horde
            int modeOffset = ((int)mode) * (modeStart * _MaxLevelsForLeaderboards);
            int skillOffset = (int)skillLevel * _MaxLevelsForLeaderboards;
            int levelOffset = gameLevel - 1;

            return (uint)(1 + modeOffset + skillOffset + levelOffset);
        }

        public static int _MaxLevelsForLeaderboards = 24;
    }

    public class LeaderboardController
    {
        private static readonly object instancelock = new object();    // thread synchronization

        private static LeaderboardController _controller;

        private ILeaderboard _leaderboard;

        public LeaderboardController(ILeaderboard leaderboard)
        {
            _leaderboard = leaderboard;
        }
        public static LeaderboardController GetController
        {
            get
            {
                // The lock makes concurrent first calls share one instance instead of each
                // building its own.
                lock (instancelock)
                {
                    if (_controller == null)
                    {
                        _controller = new LeaderboardController(new PlatformLeaderBoard());
                    }
                    return _controller;
                }
            }
        }

        public ILeaderboard Leaderboard
        {
            get
            {
                return _leaderboard;
            }
        }

    }

    public class ScoreItem
    {
        public ScoreItem() {}
        public string PlayerName { get; set; }
        public long Position { get; set; }
        public int Score { get; set; }
    }
}
