// Stand-in for Unity's UnityEngine.Social: forwards to the active platform (the local PlayGamesPlatform unless set).
using System;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform s_Active;

        static Social()
        {
            EngineHost.Resetting += () => s_Active = null;
        }

        public static ISocialPlatform Active
        {
            // An unset platform gives PlayGamesPlatform.Instance here, unlike Unity, which falls
            // back to its own local platform.
            get { return s_Active ?? PlayGamesPlatform.Instance; }
            set { s_Active = value; }
        }

        public static ILocalUser localUser => Active.localUser;

        public static ILeaderboard CreateLeaderboard() => Active.CreateLeaderboard();

        public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) => Active.LoadUsers(userIDs, callback);

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}
