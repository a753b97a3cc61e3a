/*
 * Checks the game's social features against files in the data folder and a local leaderboard
 * server. Friends read from a JSON file are matched with scores posted to the server and shown on
 * a race panel. A shared screenshot is written with its message to a posts file. A refused sign-in
 * clears the profile's auto-login flag.
 */
using System;
using System.IO;
using System.Net.Http;
using LeaderboardServerStandIn;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The friends' times on a race read back from the leaderboard, and a refused log-in.</summary>
    public class FacebookJobTests : GameTest
    {
        [Fact]
        public void TheRacePanelListsTheFriendsBestTimesFromTheLeaderboardBestFirst()
        {
            // Two friends, f1 and f2; the server also gets a score for an id outside this list,
            // which the panel has to leave out.
            File.WriteAllText(Path.Combine(DataDir, "facebook_friends.json"), "[{\"id\":\"f1\",\"first_name\":\"Ana\"},{\"id\":\"f2\",\"first_name\":\"Bruno\"}]");
            LeaderboardServer server = LeaderboardServer.Start(0);
            // The port the server reports is handed to the game through LEADERBOARD_PORT.
            Environment.SetEnvironmentVariable("LEADERBOARD_PORT", server.Port.ToString());
            try
            {
                // Each string closes the fbid value and appends a time, so the posted body reads
                // {"track":"san_francisco_01","fbid":"f1","time":83456}.
                foreach (string score in new[] { "f1\",\"time\":83456", "f2\",\"time\":71020", "stranger\",\"time\":60000" })
                {
                    new HttpClient().PostAsync("http://127.0.0.1:" + server.Port + "/scores", new StringContent("{\"track\":\"san_francisco_01\",\"fbid\":\"" + score + "}")).Result.EnsureSuccessStatusCode();
                }
                PlayerItemValidator.Validate();
                UserProfilePersistence.Instance.SetSeenUnlockAnimation();
                UserProfilePersistence.Instance.SetSeenTutorialStep(TutorialSteps.FinishedTutorialRace);
                UserProfilePersistence.Instance.SetSeenTutorialStep(TutorialSteps.FirstClickedCity);
                Host.Launcher.Start("map");
                FacebookManager.Instance.LoginToFacebook();
                Player.Run(2.5f);
                FacebookManager.Instance.LoginToFacebook();
                Assert.True(Player.Click("Canvas/WorldMap/Cups/Content/01_california/city_1/city_button_select"));
                Player.Run(0.5f);

                string leaderboard = "  (Canvas/WorldMap/RaceSelection/Tracks/ThreeRaces/Race1/Leaderboard/";
                // Times show as minutes:seconds.hundredths with the third decimal dropped: 71020
                // becomes 01:11.02 and 83456 becomes 01:23.45, not 01:23.46. That is why f2, the
                // faster, is Friend1.
                Assert.Contains("\"Player\"" + leaderboard + "PlayerName)\n\"Bruno\"" + leaderboard + "Friend1/Name)\n\"01:11.02\"" + leaderboard
                    + "Friend1/Time)\n\"Ana\"" + leaderboard + "Friend2/Name)\n\"01:23.45\"" + leaderboard + "Friend2/Time)", Player.Screen());
                // The stranger's 60000 is the fastest time, but it gets no row because that id is
                // not among the friends.
                Assert.DoesNotContain("Friend3", Player.Screen());
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void AScreenshotIsPostedWithTheSharedText()
        {
            FacebookManager.Instance.LoginToFacebook();
            Player.Run(2.5f);
            bool shared = false;

            FacebookManager.Instance.ShareScreenshotToFacebook("My best time", () => shared = true);
            Player.Run(0.1f);

            Assert.True(shared);
            Assert.Contains("\"message\": \"My best time\"", File.ReadAllText(Path.Combine(DataDir, "facebook_posts.json")));
        }

        [Fact]
        public void RefusedLogInTurnsAutoLoginOff()
        {
            // SIGNIN set to off makes the sign-in fail; the base class clears this variable before
            // each test.
            Environment.SetEnvironmentVariable("SIGNIN", "off");
            UserProfilePersistence.Instance.SetFacebookAutoLogin(true);

            FacebookManager.Instance.LoginToFacebook();
            Player.Run(2.5f);

            Assert.False(FacebookManager.Instance.IsLoggedIn);
            Assert.False(UserProfilePersistence.Instance.UserProfile.FacebookAutoLogin);
            Assert.Contains("[ConnectionFeedback] Connection failed.", Player.Log);
        }
    }
}
