// Stand-in for the Google Play Games sign-in/saved-games/leaderboard service: one local player, scores and achievement progress kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    class PlayGamesUserProfile : IUserProfile
    {
        internal PlayGamesUserProfile(string id, string userName) { this.id = id; this.userName = userName; }

        public string userName { get; private set; }
        public string id { get; private set; }
    }

    class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        /// <summary>
        /// This stub always has the same fixed local player and name, while the real local user is
        /// the signed-in Google account.
        /// </summary>
        internal PlayGamesLocalUser() : base("local-player", "Player") { }

        public bool authenticated { get; internal set; }
    }

    class PlayGamesScore : IScore
    {
        internal PlayGamesScore(string leaderboardID, string userID, long value, int rank)
        {
            this.leaderboardID = leaderboardID;
            this.userID = userID;
            this.value = value;
            this.rank = rank;
        }

        public string leaderboardID { get; set; }
        public long value { get; set; }
        public string formattedValue { get { return value.ToString(CultureInfo.InvariantCulture); } }
        public string userID { get; private set; }
        public int rank { get; private set; }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        // Test hook: false makes the service unreachable (sign-in answers false, leaderboards invalid, saved games time out).
        public static bool ServiceAvailable = true;
        public static bool DebugLogEnabled { get; set; }

        static PlayGamesPlatform instance;
        static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        static readonly Dictionary<string, string> userNames = new Dictionary<string, string>();
        static readonly HashSet<string> friends = new HashSet<string>();
        static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        static readonly List<Action> answers = new List<Action>();

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly SavedGameClient savedGame;

        static PlayGamesPlatform()
        {
            UnityHost.OnReset += () =>
            {
                ServiceAvailable = true;
                DebugLogEnabled = false;
                boards.Clear();
                userNames.Clear();
                friends.Clear();
                achievements.Clear();
                answers.Clear();
                if (instance != null) instance.user.authenticated = false;
            };
            UnityHost.BeforeFrame += () => { Action[] due = answers.ToArray(); answers.Clear(); foreach (Action a in due) try { a(); } catch (Exception e) { Debug.LogException(e); } };
        }

        PlayGamesPlatform()
        {
            savedGame = new SavedGameClient(() => !ServiceAvailable ? SavedGameRequestStatus.TimeoutError
                : user.authenticated ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError);
        }

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        /// <summary>
        /// The configuration is ignored in this stub, unlike the real plugin, which applies it to
        /// the instance it creates.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null) instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        // Test hook: another player's score on a board (userName null: a player LoadUsers does not know; friend: in the
        // player's social collection).
        public static void AddOtherPlayerScore(string board, string userId, string userName, long score, bool friend = false)
        {
            if (userName != null) userNames[userId] = userName;
            if (friend) friends.Add(userId);
            KeepBest(board, userId, score);
        }

        // Test hook: the best progress (0-100) reported for an achievement, 0 if none.
        public static double GetAchievementProgress(string achievementID)
        {
            double progress;
            return achievements.TryGetValue(achievementID, out progress) ? progress : 0.0;
        }

        internal static void Log(string message)
        {
            if (DebugLogEnabled) Debug.Log("[Play Games] " + message);
        }

        /// <summary>
        /// This stub always keeps the higher score for a player, while real leaderboards can be set
        /// so that a lower score ranks better.
        /// </summary>
        static void KeepBest(string board, string userId, long score)
        {
            Dictionary<string, long> scores;
            if (!boards.TryGetValue(board, out scores)) boards[board] = scores = new Dictionary<string, long>();
            long best;
            if (!scores.TryGetValue(userId, out best) || score > best) scores[userId] = score;
        }

        public ILocalUser localUser { get { return user; } }

        public ISavedGameClient SavedGame { get { return savedGame; } }

        /// <summary>
        /// This stub answers at once and ignores silent, while the real plugin answers the callback
        /// asynchronously and, when silent, tries sign-in without showing its UI.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            if (!user.authenticated) user.authenticated = ServiceAvailable;
            Log(user.authenticated ? "signed in as " + user.userName : "sign-in failed");
            if (callback != null) callback(user.authenticated);
        }

        /// <summary>
        /// This stub only logs, while the real plugin moves its popups to the given gravity.
        /// </summary>
        public void SetGravityForPopups(Gravity gravity) { Log("popups at " + gravity); }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = ServiceAvailable && user.authenticated && !string.IsNullOrEmpty(board);
            if (ok) KeepBest(board, user.id, score);
            Log(string.Format("score {0} on '{1}': {2}", score, board, ok ? "reported" : "refused"));
            if (callback != null) callback(ok);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = ServiceAvailable && user.authenticated && !string.IsNullOrEmpty(achievementID);
            if (ok) achievements[achievementID] = Math.Max(GetAchievementProgress(achievementID), progress);
            Log(string.Format("achievement '{0}' at {1}%: {2}", achievementID, progress, ok ? "reported" : "refused"));
            if (callback != null) callback(ok);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            List<IUserProfile> found = new List<IUserProfile>();
            if (ServiceAvailable)
            {
                foreach (string id in userIDs)
                {
                    string name;
                    if (id == user.id) found.Add(new PlayGamesUserProfile(id, user.userName));
                    else if (userNames.TryGetValue(id, out name)) found.Add(new PlayGamesUserProfile(id, name));
                }
            }
            callback(found.ToArray());
        }

        /// <summary>
        /// timeSpan is ignored in this stub, so every stored score counts, while the real service
        /// limits the board to the daily, weekly or all-time span.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            // The service answers over the network: the scores arrive at the start of the next frame.
            Action<LeaderboardScoreData> answer = callback;
            callback = d => answers.Add(() => answer(d));
            if (!ServiceAvailable || !user.authenticated || string.IsNullOrEmpty(leaderboardId))
            {
                Log("scores of '" + leaderboardId + "' unavailable");
                callback(new LeaderboardScoreData(false, null, new IScore[0]));
                return;
            }
            Dictionary<string, long> scores;
            boards.TryGetValue(leaderboardId, out scores);
            // The social collection ranks the player among their friends only.
            List<KeyValuePair<string, long>> ranked = (scores ?? new Dictionary<string, long>())
                .Where(s => collection == LeaderboardCollection.Public || s.Key == user.id || friends.Contains(s.Key))
                .OrderByDescending(s => s.Value).ThenBy(s => s.Key, StringComparer.Ordinal).ToList();
            int mine = ranked.FindIndex(s => s.Key == user.id);
            int from = start == LeaderboardStart.PlayerCentered && mine >= 0 ? Math.Max(0, mine - rowCount / 2) : 0;
            IScore[] rows = ranked.Skip(from).Take(Math.Max(0, rowCount))
                .Select((s, i) => (IScore)new PlayGamesScore(leaderboardId, s.Key, s.Value, from + i + 1)).ToArray();
            IScore own = mine >= 0 ? new PlayGamesScore(leaderboardId, user.id, ranked[mine].Value, mine + 1)
                : new PlayGamesScore(leaderboardId, user.id, 0, 0);
            callback(new LeaderboardScoreData(true, own, rows));
        }
    }
}
