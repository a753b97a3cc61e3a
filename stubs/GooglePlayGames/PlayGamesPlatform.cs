// Stand-in for GooglePlayGames.PlayGamesPlatform: Play Games on one device; records through the social stand-in, saved games are local files.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        internal const string LOG_PREFIX = "[PlayGames]";

        private static PlayGamesPlatform s_instance;

        private PlayGamesPlatform(PlayGamesClientConfiguration p_configuration)
        {
            SavedGame = new LocalSavedGameClient(p_configuration.SavedGamesEnabled);
            Events = new LocalEventsClient();
            Quests = new LocalQuestsClient();
        }

        /// <summary>The platform; made with the default configuration (no saved games) when not initialized.</summary>
        public static PlayGamesPlatform Instance
        {
            get { return s_instance ?? (s_instance = new PlayGamesPlatform(default(PlayGamesClientConfiguration))); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration p_configuration)
        {
            s_instance = new PlayGamesPlatform(p_configuration);
            Debug.Log(LOG_PREFIX + " Initialized" + (p_configuration.SavedGamesEnabled ? " with saved games." : "."));
        }

        /// <summary>Makes the platform UnityEngine.Social's active one.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Debug.Log(LOG_PREFIX + " Activated as the social platform.");
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return LocalUser.Player; }
        }

        public ISavedGameClient SavedGame { get; }

        public IEventsClient Events { get; }

        public IQuestsClient Quests { get; }

        public void ReportScore(long p_score, string p_board, Action<bool> p_callback)
        {
            SocialRecord.ReportScore(LOG_PREFIX, p_score, p_board, p_callback);
        }

        public void ReportProgress(string p_achievementId, double p_progress, Action<bool> p_callback)
        {
            SocialRecord.ReportProgress(LOG_PREFIX, p_achievementId, p_progress, p_callback);
        }

        /// <summary>
        /// Nothing is shown here; the screen is only recorded, unlike the real call, which opens
        /// the native leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            SocialRecord.ShowScreen(LOG_PREFIX, "leaderboard");
        }

        public void ShowAchievementsUI()
        {
            SocialRecord.ShowScreen(LOG_PREFIX, "achievements");
        }

        internal static void Reset()
        {
            s_instance = null;
        }
    }
}
