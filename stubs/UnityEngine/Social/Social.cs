// Stand-in for UnityEngine.Social: the active social platform (the device's local one until Play Games is activated).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform s_active;

        /// <summary>The platform the calls below go through; the local one unless another was set.</summary>
        public static ISocialPlatform Active
        {
            get { return s_active ?? (s_active = new LocalPlatform()); }
            set { s_active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long p_score, string p_board, Action<bool> p_callback)
        {
            Active.ReportScore(p_score, p_board, p_callback);
        }

        public static void ReportProgress(string p_achievementId, double p_progress, Action<bool> p_callback)
        {
            Active.ReportProgress(p_achievementId, p_progress, p_callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        /// <summary>Back to the local platform with the player signed out.</summary>
        internal static void Reset()
        {
            s_active = null;
            LocalUser.Player = new LocalUser();
        }
    }
}
