/*
 * Implements ILeaderboard on Google Play Games. Per-level board IDs are found by building a field
 * name from mode, skill and level and reading the matching constant on HyperSentinel.GPGSIds by
 * reflection; global calls use GlobalLeaderboardId. Each public call needs an authenticated local
 * user, then creates a DownloadLeaderboard or UploadPlayerScore whose constructor starts the
 * platform call. Results reach the caller only from the newest request of their kind and only if
 * Cancel has not been called since. DownloadLeaderboard fetches scores, then user profiles, and
 * builds ScoreItem rows.
 */
using System;
using HyperSentinel.Leaderboard;
using GooglePlayGames;
using HSGlobals;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class PlatformLeaderBoard : HyperSentinel.Leaderboard.ILeaderboard
{
    private const string GlobalLeaderboardId = "YOUR_GLOBAL_LEADERBOARD_ID";

    public PlatformLeaderBoard()
    {

    }

    /// <summary>
    /// Mode values not listed fall back to the "arcade" name part.
    /// </summary>
    private static string LeaderboardGameModePartNames(HSGlobals.GameGlobals.GameMode gameMode)
    {
        switch (gameMode)
        {
            case HSGlobals.GameGlobals.GameMode.Arcade:
                return "arcade";
            case HSGlobals.GameGlobals.GameMode.BossRun:
                return "bossrun";
            case HSGlobals.GameGlobals.GameMode.Horde:
                return "horder";
        }

        return "arcade";
    }

    /// <summary>
    /// Unlisted skill levels fall back to "normal".
    /// </summary>
    private static string LeaderboardSkillLevelPartNames(HSGlobals.GameGlobals.SkillLevel skillLevel)
    {
        switch (skillLevel)
        {
            case HSGlobals.GameGlobals.SkillLevel.Hard:
                return "hard";
            case HSGlobals.GameGlobals.SkillLevel.Normal:
                return "normal";
            case HSGlobals.GameGlobals.SkillLevel.Retrogamer:
                return "retro";
        }

        return "normal";
    }

	/// <summary>
	/// Example: Arcade, Hard and level 2 build "leaderboard_arcadehard1b". The matching field must
	/// be a constant, since GetRawConstantValue reads compile-time values only; with no match the
	/// empty string is returned and used as the board ID.
	/// </summary>
	public static string GetLeaderboardID(HSGlobals.GameGlobals.GameMode gameMode, HSGlobals.GameGlobals.SkillLevel skillLevel, int level1Indexed)
    {
        Type ids = typeof(HyperSentinel.GPGSIds);

        FieldInfo[] fields = ids.GetFields(BindingFlags.Static | BindingFlags.Public);

        string varname = string.Format("leaderboard_{0}{1}{2}", LeaderboardGameModePartNames(gameMode), LeaderboardSkillLevelPartNames(skillLevel), LevelName(level1Indexed));
        FieldInfo[] fiList = fields.Where(fi => fi.Name == varname).ToArray();

        if (fiList.Count() == 0)
            return string.Empty;

        return (string)fiList[0].GetRawConstantValue();
    }

    // Hack Until we have a proper Level array.
    private static string LevelName(int level1Indexed) 
    {
        // Index 0 and out-of-range levels give an empty part, leaving a name such as
        // "leaderboard_arcadehard" that matches only a field of exactly that name.
        string[] names = new string[] {string.Empty, "1a","1b","1c","2a","2b","2c","3a","3b","3c","4a","4b","5a"};
            
        if (level1Indexed < 0 || level1Indexed >= names.Length)
            return string.Empty;
      
        return names[level1Indexed];
    }

    public void Reset()
    {
        
    }

    /// <summary>
    /// Shared by every instance; Cancel sets it to hold back results still in flight, and each
    /// request clears it on entry.
    /// </summary>
    static bool _bCancel = false;
    public void Cancel()
    {
        _bCancel = true;
    }

    public bool Errored()
    {
        // Only the latest list download is checked; own-score downloads and uploads are not.
        return !PlayGamesPlatform.Instance.localUser.authenticated || (_latestDownloadLeaderboard != null && _latestDownloadLeaderboard.errorCondition != DownloadLeaderboard.Errors.None);
    }

    /// <summary>
    /// These fields identify the newest request of each kind; the result callbacks compare against
    /// them to drop replies from older requests.
    /// </summary>
    static DownloadLeaderboard _latestDownloadLeaderboard;
    static DownloadLeaderboard _latestYourScoreLeadboard;
    static UploadPlayerScore _latestUploadPlayerScore;
    static UploadPlayerScore _latestUploadPlayerScoreGlobal;

    public void UpdateHighScorePerLevel(HSGlobals.GameGlobals.GameMode mode, HSGlobals.GameGlobals.SkillLevel skillLevel, int level1Indexed, int score)
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            UnityEngine.Debug.Log("LBERR: User not authenticated");
            return;
        }
		// Creating UploadPlayerScore starts the upload itself; an empty ID from GetLeaderboardID
		// is passed on unchanged.
		_latestUploadPlayerScore = new UploadPlayerScore(GetLeaderboardID(mode, skillLevel, level1Indexed), score);       
    }

    public void UpdateHighScoreGlobal(int score)
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            UnityEngine.Debug.Log("LBERR: User not authenticated");
            return;
        }
        _latestUploadPlayerScoreGlobal = new UploadPlayerScore(GlobalLeaderboardId, score);
    }

    public void RequestScoreboard(HSGlobals.GameGlobals.GameMode mode, HSGlobals.GameGlobals.SkillLevel skillLevel, int levelNumber, long fromPosition, long toPosition, OnScoreboardRequestComplete onRequestComplete)
    {
        // The flag is cleared before the authentication check, so even a rejected call lifts an
        // earlier Cancel; a rejected call never invokes the callback.
        _bCancel = false;

        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            UnityEngine.Debug.Log("LBERR: User not authenticated");
            return;
        }

        // A reply is passed on only if its DownloadLeaderboard is still the latest list request;
        // starting another list request, including a global or friends one, replaces it and
        // silences this one.
        DownloadLeaderboard.LeadeboardResultDelegate del = delegate(DownloadLeaderboard instance, List<ScoreItem> results)
        {
            if (instance == _latestDownloadLeaderboard)
            {
                if (!_bCancel)
                {
                    onRequestComplete(results);
                }
            }
        };
        // Example: fromPosition 11 and toPosition 20 fetch the top 20 scores and deliver ranks 11
        // to 20.
        _latestDownloadLeaderboard = new DownloadLeaderboard(GetLeaderboardID(mode,skillLevel,levelNumber), DownloadLeaderboard.ScoreType.Top, fromPosition, toPosition, del);
    }

    public void RequestScoreboardGlobal(long fromPosition, long toPosition, OnScoreboardRequestComplete onRequestComplete)
    {
        _bCancel = false;

        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            UnityEngine.Debug.Log("LBERR: User not authenticated");
            return;
        }

        DownloadLeaderboard.LeadeboardResultDelegate del = delegate(DownloadLeaderboard instance, List<ScoreItem> results)
        {
            if (instance == _latestDownloadLeaderboard)
            {
                if (!_bCancel)
                {
                    onRequestComplete(results);
                }
            }
        };
        _latestDownloadLeaderboard = new DownloadLeaderboard(GlobalLeaderboardId, DownloadLeaderboard.ScoreType.Top, fromPosition, toPosition, del);
    }

    public void RequestYourScore(HSGlobals.GameGlobals.GameMode gameMode, HSGlobals.GameGlobals.SkillLevel skillLevel, int levelNumber, OnYourScoreRequestComplete onRequestComplete)
    {
        _bCancel = false;

        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            UnityEngine.Debug.Log("LBERR: User not authenticated");
            return;
        }

        // The rows themselves are ignored; the caller gets the player's own score and rank, read
        // from the finished download.
        DownloadLeaderboard.LeadeboardResultDelegate del = delegate(DownloadLeaderboard instance, List<ScoreItem> results)
        {
            if (instance == _latestYourScoreLeadboard)
            {
                if (!_bCancel)
                {
                    onRequestComplete(new ScoreItem() { Score = _latestYourScoreLeadboard._playerScore, Position = _latestYourScoreLeadboard._playerRank });
                }
            }
        };
        // Only one top row is asked for, since the player's own entry comes with the download, and
        // a separate latest field keeps this from replacing a pending list request.
        _latestYourScoreLeadboard = new DownloadLeaderboard(GetLeaderboardID(gameMode, skillLevel, levelNumber), DownloadLeaderboard.ScoreType.Top, 0, 1, del);
    }

    public void RequestYourScoreGlobal(OnYourScoreRequestComplete onRequestComplete)
    {
        _bCancel = false;

        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            UnityEngine.Debug.Log("LBERR: User not authenticated");
            return;
        }

        DownloadLeaderboard.LeadeboardResultDelegate del = delegate(DownloadLeaderboard instance, List<ScoreItem> results)
        {
            if (instance == _latestYourScoreLeadboard)
            {
                if (!_bCancel)
                {
                    onRequestComplete(new ScoreItem() { Score = _latestYourScoreLeadboard._playerScore, Position = _latestYourScoreLeadboard._playerRank });
                }
            }
        };
        _latestYourScoreLeadboard = new DownloadLeaderboard(GlobalLeaderboardId, DownloadLeaderboard.ScoreType.Top, 0, 1, del);
    }

    public void RequestFriendsScoreboard(HSGlobals.GameGlobals.GameMode mode, HSGlobals.GameGlobals.SkillLevel skillLevel, int levelNumber, long fromPosition, long toPosition, OnScoreboardRequestComplete onRequestComplete)
    {
        _bCancel = false;

        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            UnityEngine.Debug.Log("LBERR: User not authenticated");
            return;
        }

        DownloadLeaderboard.LeadeboardResultDelegate del = delegate(DownloadLeaderboard instance, List<ScoreItem> results)
        {
            if (instance == _latestDownloadLeaderboard)
            {
                if (!_bCancel)
                {
                    onRequestComplete(results);
                }
            }
        };
        // Same as RequestScoreboard except that it queries the Social collection instead of
        // Public.
        _latestDownloadLeaderboard = new DownloadLeaderboard(GetLeaderboardID(mode, skillLevel, levelNumber), DownloadLeaderboard.ScoreType.Top, fromPosition, toPosition, del, LeaderboardCollection.Social);
    }

    public void RequestFriendsScoreboardGlobal(long fromPosition, long toPosition, HyperSentinel.Leaderboard.OnScoreboardRequestComplete requestCallback)
    {
        _bCancel = false;

        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            UnityEngine.Debug.Log("LBERR: User not authenticated");
            return;
        }

        DownloadLeaderboard.LeadeboardResultDelegate del = delegate(DownloadLeaderboard instance, List<ScoreItem> results)
        {
            if (instance == _latestDownloadLeaderboard)
            {
                if (!_bCancel)
                {
                    requestCallback(results);
                }
            }
        };
        _latestDownloadLeaderboard = new DownloadLeaderboard(GlobalLeaderboardId, DownloadLeaderboard.ScoreType.Top, fromPosition, toPosition, del, LeaderboardCollection.Social);
    }
}

/// <summary>
/// Wraps one Google Play Games score download: the constructor starts it, OnLeaderboardDownloaded
/// stores the player's own score and collects user IDs, and OnUsersLoaded resolves names and hands
/// ScoreItem rows to the delegate.
/// </summary>
class DownloadLeaderboard
{
    public delegate void LeadeboardResultDelegate(DownloadLeaderboard thing, List<ScoreItem> results);
    /// <summary>
    /// Filled from the player's own entry once a valid download arrives; read by the own-score
    /// callbacks.
    /// </summary>
    public int _playerRank;
    public int _playerScore;
    int _leaderboardStart;
    int _leaderboardEnd;
    public enum Errors
    {
        None,
        LeaderboardNotFound,
        IOFailure
    }
    public enum ScoreType
    {
        /// <summary>
        /// Cast directly to LeaderboardStart in the constructor, so these numbers must stay equal
        /// to that enum's values.
        /// </summary>
        Top = 1,
        PlayerRelative = 2
    }
    LeaderboardScoreData _scoreData;
    LeadeboardResultDelegate _resultsDelegate;
    /// <summary>
    /// Positions are cast to int, and the end position is used as the row count.
    /// </summary>
    public DownloadLeaderboard(string leaderboardName, ScoreType scoreType, long leaderboardStart, long leaderboardEnd, LeadeboardResultDelegate resultDelegate, LeaderboardCollection collection = LeaderboardCollection.Public)
    {
        _resultsDelegate = resultDelegate;
        _leaderboardStart = (int)leaderboardStart;

        // The top scores down to the end position are fetched; rows ranked above the start are dropped in OnUsersLoaded.
        PlayGamesPlatform.Instance.LoadScores(leaderboardName, (LeaderboardStart)scoreType, (int)leaderboardEnd, collection, LeaderboardTimeSpan.AllTime, OnLeaderboardDownloaded);
    }


    public Errors errorCondition { get; private set; }

    void OnLeaderboardDownloaded(LeaderboardScoreData scoreData)
    {
        // On an invalid result the delegate is never invoked, so the caller gets no callback;
        // Errored reports the failure for list downloads.
        if (!scoreData.Valid)
        {
            errorCondition = Errors.LeaderboardNotFound;
            UnityEngine.Debug.LogError("LBERR: Failed to retrieve full leaderboard results.");
            return;
        }

        // Scores are parsed from the formatted text, so int.Parse throws if it is not a plain
        // integer.
        _playerScore = int.Parse(scoreData.PlayerScore.formattedValue);
        _playerRank = scoreData.PlayerScore.rank;
        UnityEngine.Debug.LogFormat("PlayerScore:{0},{1},{2},{3}", scoreData.PlayerScore.rank, scoreData.PlayerScore.userID, scoreData.PlayerScore.value, scoreData.PlayerScore.leaderboardID);
        foreach (IScore score in scoreData.Scores)
        {
            UnityEngine.Debug.LogFormat("Rank:{0}, Score:{1}, ID:{2}", score.rank, score.value, score.userID);
        }

        // With no rows and a zero own score, an empty list is delivered at once and no profiles
        // are requested.
        if (scoreData.Scores.Length == 0 && int.Parse(scoreData.PlayerScore.formattedValue) == 0)
        {
            List<ScoreItem> emptyScores = new List<ScoreItem>();
            _resultsDelegate(this, emptyScores);
            return;
        }

        _scoreData = scoreData;
        List<string> userids = new List<string>();
        // The player's ID is included only for a positive score; it may then appear twice if the
        // player is also among the rows.
        if (int.Parse(scoreData.PlayerScore.formattedValue) > 0)
        {
            userids.Add(scoreData.PlayerScore.userID);
        }

        foreach (IScore score in scoreData.Scores)
        {
            userids.Add(score.userID);
        }

        UnityEngine.Social.LoadUsers(userids.ToArray(), OnUsersLoaded);
    }

    void OnUsersLoaded(IUserProfile[] users)
    {
        Dictionary<string, IUserProfile> lookup = new Dictionary<string, IUserProfile>();
        UnityEngine.Debug.LogFormat("Users Returned:{0}", users.Length);
        foreach (IUserProfile user in users)
        {
            UnityEngine.Debug.LogFormat("{0}->{1}", user.id, user.userName);
            // Indexer assignment instead of Add lets a repeated profile overwrite rather than
            // throw.
            lookup[user.id] = user;
        }

        List<ScoreItem> scoresUpdate = new List<ScoreItem>();

        foreach (IScore score in _scoreData.Scores)
        {
            // Rows ranked above the requested start position are dropped here, since the download
            // always begins at the top.
            if (score.rank < _leaderboardStart) continue;
            IUserProfile userprofile;
            if (!lookup.TryGetValue(score.userID, out userprofile))
            {
                // Rows whose profile did not load are named "Unknown".
                scoresUpdate.Add(new ScoreItem() { Position = score.rank, Score = int.Parse(score.formattedValue), PlayerName = "Unknown" });
            }
            else
            {
                scoresUpdate.Add(new ScoreItem() { Position = score.rank, Score = int.Parse(score.formattedValue), PlayerName = userprofile.userName });
            }
        }

        _resultsDelegate(this, scoresUpdate);
    }
}

/// <summary>
/// Creating an instance reports the score at once when the user is signed in; the completion
/// callback only logs, so errorCondition stays None.
/// </summary>
class UploadPlayerScore
{
    public enum Errors
    {
        None,
        IOFailure,
    }

    public Errors errorCondition { get; private set; }

    int _score;

    public UploadPlayerScore(string leaderboardID, int score)
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            UnityEngine.Social.ReportScore(score, leaderboardID, success =>
            {
                UnityEngine.Debug.Log("Score Uploaded");
            });
        }
    }
}
