// Part of the social stand-in: the device's own platform, active until another is set; records into SocialRecord.
using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Routes reports and screens to SocialRecord, tagged with SERVICE, which records and shows
    /// them only while the shared player is signed in.
    /// </summary>
    internal sealed class LocalPlatform : ISocialPlatform
    {
        private const string SERVICE = "[Social]";

        public ILocalUser localUser
        {
            get { return LocalUser.Player; }
        }

        public void ReportScore(long p_score, string p_board, Action<bool> p_callback)
        {
            SocialRecord.ReportScore(SERVICE, p_score, p_board, p_callback);
        }

        public void ReportProgress(string p_achievementId, double p_progress, Action<bool> p_callback)
        {
            SocialRecord.ReportProgress(SERVICE, p_achievementId, p_progress, p_callback);
        }

        public void ShowLeaderboardUI()
        {
            SocialRecord.ShowScreen(SERVICE, "leaderboard");
        }

        public void ShowAchievementsUI()
        {
            SocialRecord.ShowScreen(SERVICE, "achievements");
        }
    }
}
