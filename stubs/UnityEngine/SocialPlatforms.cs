// Stand-in for the Unity engine: the social platform interfaces and UnityEngine.Social, which forwards to Social.Active.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
    }

    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Null until set here, where Unity supplies a default platform for the device; while null,
        /// the calls below report failure or no users.
        /// </summary>
        public static ISocialPlatform Active { get; set; }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Active != null) Active.ReportScore(score, board, callback);
            else if (callback != null) callback(false);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (Active != null) Active.ReportProgress(achievementID, progress, callback);
            else if (callback != null) callback(false);
        }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            if (Active != null) Active.LoadUsers(userIDs, callback);
            else if (callback != null) callback(new IUserProfile[0]);
        }
    }
}
