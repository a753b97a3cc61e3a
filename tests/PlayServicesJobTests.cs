/*
 * Tests that play-services reports made while signed out wait in a queue kept in PlayerPrefs and
 * go out on a later sign-in. Record reads what the service side has received from
 * play_services.json in the data folder. The test reports with SIGNIN set to "off", checks the
 * queue and the empty record, then relaunches and signs in. After the sign-in it checks the
 * record, the emptied queue and the login flag.
 */
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Play-services: signed out, reports wait in a queue for a later sign-in.</summary>
    public class PlayServicesJobTests : GameTest
    {
        private JsonElement Record
        {
            get
            {
                string file = Path.Combine(DataDir, "play_services.json");
                // When no file exists yet, an empty record with all three sections stands in, so
                // checks on empty sections still work.
                return File.Exists(file) ? JsonDocument.Parse(File.ReadAllText(file)).RootElement : JsonDocument.Parse("{\"Achievements\":{},\"Scores\":{},\"Events\":{}}").RootElement;
            }
        }

        [Fact]
        public void SignedOutReportsWaitInTheQueueAndGoOutAfterASignInAtTheNextLaunch()
        {
            // With SIGNIN set to "off", sign-in fails for the calls that follow.
            Environment.SetEnvironmentVariable("SIGNIN", "off");
            SocialManager.Instance.ReportExplorerUnlockedAchievement();
            SocialManager.Instance.ReportEvent(HCAndroidConstants.event_finished_acropolis_01);
            SocialManager.Instance.ShowAchievementsUI();

            // The explorer report is queued under the pathfinder achievement id.
            Assert.Contains(HCAndroidConstants.achievement_pathfinder, PlayerPrefs.GetString("SocialMessageQueue"));
            Assert.False(UserProfilePersistence.Instance.UserProfile.ShouldDoSocialLogin);
            // Nothing reaches the record while signed out.
            Assert.Empty(Record.GetProperty("Achievements").EnumerateObject());

            Relaunch();
            Assert.False(UserProfilePersistence.Instance.UserProfile.ShouldDoSocialLogin);
            // Clearing the variable lets the next Authenticate succeed.
            Environment.SetEnvironmentVariable("SIGNIN", null);
            SocialManager.Instance.Authenticate();
            bool toldSignedIn = false;
            // A second Authenticate with a callback reports whether sign-in succeeded.
            SocialManager.Instance.Authenticate(p_success => toldSignedIn = p_success);
            Assert.True(toldSignedIn);

            // The queued achievement arrives at progress 100.
            Assert.Equal(100, Record.GetProperty("Achievements").GetProperty(HCAndroidConstants.achievement_pathfinder).GetDouble());
            // The queued event doesn't show up in the record's Events section.
            Assert.Empty(Record.GetProperty("Events").EnumerateObject());
            // The queue is emptied to an empty JSON array.
            Assert.Equal("[]", PlayerPrefs.GetString("SocialMessageQueue"));
            Assert.True(UserProfilePersistence.Instance.UserProfile.ShouldDoSocialLogin);
        }
    }
}
