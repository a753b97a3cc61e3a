using System;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J16: achievements, scores and events reach the play-services; signed out, reports wait in a queue.</summary>
    public class PlayServicesJobTests : GameTest
    {
        private JsonElement Record
        {
            get
            {
                string file = Path.Combine(DataDir, "play_services.json");
                return File.Exists(file) ? JsonDocument.Parse(File.ReadAllText(file)).RootElement : JsonDocument.Parse("{\"Achievements\":{},\"Scores\":{},\"Events\":{}}").RootElement;
            }
        }

        [Fact]
        public void SignedInReportsReachThePlayServices()
        {
            SocialManager.Instance.Authenticate();
            UserProfilePersistence.Instance.IncreaseNumberOfTokens(70);
            SocialManager.Instance.ReportScore(70);
            SocialManager.Instance.ReportCupCompletedAchievement("01_california");
            SocialManager.Instance.ReportEvent(HCAndroidConstants.event_finished_acropolis_01, 2);

            Assert.Equal(100, Record.GetProperty("Achievements").GetProperty(HCAndroidConstants.achievement_california_completed).GetDouble());
            Assert.Equal(70, Record.GetProperty("Scores").GetProperty("YOUR_LEADERBOARD_ID").GetInt64());
            Assert.Equal(2, Record.GetProperty("Events").GetProperty(HCAndroidConstants.event_finished_acropolis_01).GetInt64());
        }

        [Fact]
        public void SignedOutReportsWaitInTheQueueAndGoOutAfterASignInAtTheNextLaunch()
        {
            Environment.SetEnvironmentVariable("SIGNIN", "off");
            SocialManager.Instance.ReportExplorerUnlockedAchievement();
            SocialManager.Instance.ReportEvent(HCAndroidConstants.event_finished_acropolis_01);
            SocialManager.Instance.ShowAchievementsUI();

            Assert.Contains(HCAndroidConstants.achievement_pathfinder, PlayerPrefs.GetString("SocialMessageQueue"));
            Assert.False(UserProfilePersistence.Instance.UserProfile.ShouldDoSocialLogin);
            Assert.Empty(Record.GetProperty("Achievements").EnumerateObject());

            Relaunch();
            Assert.False(UserProfilePersistence.Instance.UserProfile.ShouldDoSocialLogin);
            Environment.SetEnvironmentVariable("SIGNIN", null);
            SocialManager.Instance.Authenticate();

            Assert.Equal(100, Record.GetProperty("Achievements").GetProperty(HCAndroidConstants.achievement_pathfinder).GetDouble());
            Assert.Empty(Record.GetProperty("Events").EnumerateObject());
            Assert.Equal("[]", PlayerPrefs.GetString("SocialMessageQueue"));
            Assert.True(UserProfilePersistence.Instance.UserProfile.ShouldDoSocialLogin);
        }
    }
}
