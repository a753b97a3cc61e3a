// Part of the social stand-in: achievements, scores, events and quests of the signed-in player, kept in play_services.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine.SocialPlatforms
{
    internal sealed class SocialRecord
    {
        /// <summary>Progress per achievement, in percent; 100 is unlocked.</summary>
        public Dictionary<string, double> Achievements { get; set; } = new Dictionary<string, double>();
        /// <summary>Best score per leaderboard.</summary>
        public Dictionary<string, long> Scores { get; set; } = new Dictionary<string, long>();
        /// <summary>Count per event.</summary>
        public Dictionary<string, long> Events { get; set; } = new Dictionary<string, long>();
        /// <summary>Accepted quests and claimed milestones.</summary>
        public List<string> Quests { get; set; } = new List<string>();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "play_services.json"); }
        }

        internal static SocialRecord Load()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<SocialRecord>(File.ReadAllText(FilePath)) : new SocialRecord();
        }

        /// <summary>Applies the change to the file and logs it; false, with nothing recorded, when signed out or the id is empty.</summary>
        internal static bool Record(string p_service, string p_id, string p_what, Action<SocialRecord> p_change)
        {
            if (!LocalUser.Player.authenticated)
            {
                Debug.LogWarning(p_service + " Not signed in, not recorded: " + p_what + ".");
                return false;
            }
            if (string.IsNullOrEmpty(p_id))
            {
                Debug.LogError(p_service + " No id, not recorded: " + p_what + ".");
                return false;
            }
            SocialRecord record = Load();
            p_change(record);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(record, new JsonSerializerOptions { WriteIndented = true }));
            Debug.Log(p_service + " Recorded: " + p_what + ".");
            return true;
        }

        internal static void ReportScore(string p_service, long p_score, string p_board, Action<bool> p_callback)
        {
            bool done = Record(p_service, p_board, "score " + p_score + " on " + p_board, p_record =>
            {
                p_record.Scores[p_board] = p_record.Scores.TryGetValue(p_board, out long best) ? Math.Max(best, p_score) : p_score;
            });
            p_callback?.Invoke(done);
        }

        internal static void ReportProgress(string p_service, string p_achievementId, double p_progress, Action<bool> p_callback)
        {
            string what = "achievement " + p_achievementId + (p_progress >= 100.0 ? " unlocked" : " at " + p_progress + "%");
            bool done = Record(p_service, p_achievementId, what, p_record =>
            {
                p_record.Achievements[p_achievementId] = p_record.Achievements.TryGetValue(p_achievementId, out double old) ? Math.Max(old, p_progress) : p_progress;
            });
            p_callback?.Invoke(done);
        }

        /// <summary>Logs that the platform's screen was shown; nothing is shown when signed out.</summary>
        internal static void ShowScreen(string p_service, string p_screen)
        {
            if (LocalUser.Player.authenticated)
            {
                Debug.Log(p_service + " Showed the " + p_screen + " screen.");
            }
            else
            {
                Debug.LogWarning(p_service + " Not signed in: the " + p_screen + " screen was not shown.");
            }
        }
    }
}
