// Stand-in for UnityEngine.SocialPlatforms.ISocialPlatform: what a social platform answers through UnityEngine.Social.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long p_score, string p_board, Action<bool> p_callback);

        void ReportProgress(string p_achievementId, double p_progress, Action<bool> p_callback);

        void ShowLeaderboardUI();

        void ShowAchievementsUI();
    }
}
