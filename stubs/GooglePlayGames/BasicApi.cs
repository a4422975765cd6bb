// Stand-in for the Google Play Games sign-in/saved-games/leaderboard service: configuration, enums and leaderboard answers.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }

    public enum Gravity { TOP, BOTTOM, LEFT, RIGHT, CENTER_HORIZONTAL }

    public enum LeaderboardCollection { Public = 1, Social = 2 }

    public enum LeaderboardStart { TopScores = 1, PlayerCentered = 2 }

    public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// Build yields an empty configuration; the plugin's builder also has option methods,
            /// such as EnableSavedGames, absent here.
            /// </summary>
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(bool valid, IScore playerScore, IScore[] scores)
        {
            Valid = valid;
            PlayerScore = playerScore;
            Scores = scores;
        }

        public bool Valid { get; private set; }
        public IScore PlayerScore { get; private set; }
        public IScore[] Scores { get; private set; }
    }
}
