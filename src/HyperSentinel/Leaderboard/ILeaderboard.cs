/*
 * Declares a score-service contract and the two callback types that its requests complete through.
 * Board requests report a list of ScoreItem, and your-score requests report a single ScoreItem.
 * The Global variants take no mode, skill level or level number.
 */
using System.Collections.Generic;

namespace HyperSentinel.Leaderboard
{
    public delegate void OnScoreboardRequestComplete(List<ScoreItem> results);
    public delegate void OnYourScoreRequestComplete(ScoreItem result);

    /// <summary>
    /// A platform's score service. Levels are 1-based; positions give the rank range to fetch.
    /// </summary>
    public interface ILeaderboard
    {
        void Reset();
        void Cancel();
        bool Errored();
        /// <summary>
        /// The method returns void, so results arrive only through onRequestComplete.
        /// </summary>
        void RequestScoreboard(HSGlobals.GameGlobals.GameMode mode, HSGlobals.GameGlobals.SkillLevel skillLevel, int levelNumber, long fromPosition, long toPosition, OnScoreboardRequestComplete onRequestComplete);
        void RequestScoreboardGlobal(long fromPosition, long toPosition, OnScoreboardRequestComplete onRequestComplete);
        void RequestYourScore(HSGlobals.GameGlobals.GameMode gameMode, HSGlobals.GameGlobals.SkillLevel skillLevel, int levelNumber, OnYourScoreRequestComplete onRequestComplete);
        void RequestYourScoreGlobal(OnYourScoreRequestComplete onRequestComplete);
        void RequestFriendsScoreboard(HSGlobals.GameGlobals.GameMode mode, HSGlobals.GameGlobals.SkillLevel skillLevel, int levelNumber, long fromPosition, long toPosition, OnScoreboardRequestComplete onRequestComplete);
        void RequestFriendsScoreboardGlobal(long fromPosition, long toPosition, OnScoreboardRequestComplete requestCallback);
    }
}
