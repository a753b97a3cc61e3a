using System;
using System.IO;
using System.Net.Http;
using com.branevia.retroracers.model.item.game.race;
using LeaderboardServerStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>J18: Facebook log in and out, the friend list, a race time posted to the leaderboard and read back.</summary>
    public class FacebookJobTests : GameTest
    {
        [Fact]
        public void LogInFetchesFriendsPostsARaceTimeAndLogsOut()
        {
            File.WriteAllText(Path.Combine(DataDir, "facebook_friends.json"), "[{\"id\":\"f1\",\"first_name\":\"Ana\"}]");
            LeaderboardServer server = LeaderboardServer.Start(0);
            Environment.SetEnvironmentVariable("LEADERBOARD_PORT", server.Port.ToString());
            try
            {
                FacebookManager facebook = FacebookManager.Instance;
                facebook.LoginToFacebook();
                Player.Run(2.5f);
                Assert.False(facebook.IsLoggedIn);
                facebook.LoginToFacebook();

                Assert.True(facebook.IsLoggedIn);
                Assert.True(UserProfilePersistence.Instance.UserProfile.IsLoggedToFacebook);
                Assert.Equal(new[] { "f1" }, facebook.FriendIds);
                Assert.Equal("Ana", facebook.GetUserName("f1"));
                Assert.Equal("Player", facebook.GetPlayerName());

                GameObject panel = new GameObject("Panel", typeof(Toggle), typeof(RaceToggleHelper));
                panel.GetComponent<RaceToggleHelper>().Target = new GameObject("FriendTimes");
                panel.GetComponent<Toggle>().isOn = true;
                panel.GetComponent<RaceToggleHelper>().OnToggle();
                Assert.True(panel.GetComponent<RaceToggleHelper>().Target.activeSelf);

                bool scoreSet = false;
                facebook.OnScoreSet += () => scoreSet = true;
                StaticData.Race = GameItemContainer.Instance.GetGameItem<Race>("san_francisco_01");
                StaticData.CarId = "bliss";
                facebook.SetScore(new GameObject("Results"), 83.4567);
                Player.Frame();

                Assert.True(scoreSet);
                string scores = new HttpClient().GetStringAsync("http://127.0.0.1:" + server.Port + "/scores?track=san_francisco_01").Result;
                Assert.Contains("{\"fbid\":\"local\",\"time\":83456}", scores);

                facebook.LogoutFromFacebook();
                Assert.False(facebook.IsLoggedIn);
                Assert.False(UserProfilePersistence.Instance.UserProfile.IsLoggedToFacebook);
                panel.GetComponent<RaceToggleHelper>().OnToggle();
                Assert.False(panel.GetComponent<RaceToggleHelper>().Target.activeSelf);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void TheRacePanelListsTheFriendsBestTimesFromTheLeaderboardBestFirst()
        {
            File.WriteAllText(Path.Combine(DataDir, "facebook_friends.json"), "[{\"id\":\"f1\",\"first_name\":\"Ana\"},{\"id\":\"f2\",\"first_name\":\"Bruno\"}]");
            LeaderboardServer server = LeaderboardServer.Start(0);
            Environment.SetEnvironmentVariable("LEADERBOARD_PORT", server.Port.ToString());
            try
            {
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
                Assert.Contains("\"Player\"" + leaderboard + "PlayerName)\n\"Bruno\"" + leaderboard + "Friend1/Name)\n\"01:11.02\"" + leaderboard
                    + "Friend1/Time)\n\"Ana\"" + leaderboard + "Friend2/Name)\n\"01:23.45\"" + leaderboard + "Friend2/Time)", Player.Screen());
                Assert.DoesNotContain("Friend3", Player.Screen());
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void RefusedLogInTurnsAutoLoginOff()
        {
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
