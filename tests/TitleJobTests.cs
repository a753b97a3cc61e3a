/*
 * Drives the launch from the splash screen to the title menu, then the start button that loads the
 * map. Each test checks on-screen text, log lines, the loaded scene name, and the profile JSON
 * stored in PlayerPrefs under "user_profile". Relaunch followed by a new Start checks what
 * persists between launches: the saved profile and a refused sign-in. Key and pad presses check
 * which inputs trigger the start sound and the delayed map load.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using LitJson;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The launch (splash, sign-in, profile, validation, title menu) and the start button.</summary>
    public class TitleJobTests : GameTest
    {
        /// <summary>
        /// Parses a fresh copy on every call, so it shows what was saved rather than the profile in
        /// memory.
        /// </summary>
        private static UserProfile DeviceCopy()
        {
            return JsonMapper.ToObject<UserProfile>(PlayerPrefs.GetString("user_profile"));
        }

        [Fact]
        public void LaunchSignsInLoadsAndValidatesTheProfileThenShowsTheTitleMenu()
        {
            Launcher.Start();
            // The splash text is visible right after start and gone 1.5 seconds later.
            Assert.Contains("\"BRANEVIA\"", Player.Screen());
            Player.Run(1.5f);

            string screen = Player.Screen();
            Assert.DoesNotContain("BRANEVIA", screen);
            Assert.Contains("\"PRESS START\"", screen);
            Assert.Contains("[button] Canvas/TitleMenu/Start", screen);
            Assert.Contains("[Social] Signed in the local player.", Player.Log);
            Assert.Contains("[ConnectionFeedback] Connected.", Player.Log);
            // A fresh profile holds only the starting car.
            Assert.Equal(new[] { "cruiser" }, DeviceCopy().Cars.Select(c => c.BaseGameItemId));
            Assert.Contains("san_francisco_01", DeviceCopy().Races.Select(r => r.BaseGameItemId));
            // Launch writes a cloud save file to the data directory.
            Assert.True(File.Exists(Path.Combine(DataDir, "cloud_saves", "horizon_cloud_save")));
        }

        [Fact]
        public void TheTitleSceneIsReportedAsTheTitle()
        {
            Launcher.Start();
            Player.Run(1.5f);
            Assert.Equal("title", Application.loadedLevelName);
            // The engine's scene name and the project's scene enum must agree.
            Assert.Equal(EProjectScene.Title, ProjectSceneExtensionMethods.GetCurrentScene());
        }

        [Fact]
        public void ASecondLaunchKeepsTheSavedProfile()
        {
            Launcher.Start();
            Player.Run(1.5f);
            PlayerItemContainer.Instance.GetPlayerItemByTypeId<com.branevia.retroracers.model.item.player.race.PlayerRace>("san_francisco_01").BestPosition = 2;
            // The in-memory change reaches the saved copy only through SaveCurrent.
            UserProfilePersistence.Instance.SaveCurrent();

            Relaunch();
            Launcher.Start();
            Player.Run(1.5f);

            Assert.Equal(2, DeviceCopy().Races.Find(r => r.BaseGameItemId == "san_francisco_01").BestPosition);
            // A second launch logs no new session start.
            Assert.DoesNotContain("Analytics event SessionStarted {}", Player.Log);
            Assert.Contains("san_francisco_02", DeviceCopy().Races.Select(r => r.BaseGameItemId));
        }

        [Fact]
        public void ARefusedSignInIsNotAskedAgainOnTheMapNorOnTheNextLaunch()
        {
            // Makes sign-in fail and be logged with "SIGNIN=off".
            Environment.SetEnvironmentVariable("SIGNIN", "off");
            Launcher.Start();
            Player.Run(1.5f);
            Assert.Contains("\"PRESS START\"", Player.Screen());
            Assert.Equal("cruiser", DeviceCopy().Cars.Single().BaseGameItemId);
            Player.Press("Return");
            Player.Run(1f);
            Assert.Equal("map", Application.loadedLevelName);
            // Exactly one failure line across the title and the map means the map did not ask
            // again.
            Assert.Single(Player.Log, l => l.StartsWith("[Social] Sign-in failed (SIGNIN=off)."));

            Relaunch();
            Launcher.Start();
            Player.Run(1.5f);
            // On relaunch there are no Social lines at all, so the refusal was kept.
            Assert.DoesNotContain(Player.Log, l => l.StartsWith("[Social]"));
            Assert.Contains("\"PRESS START\"", Player.Screen());
        }

        [Fact]
        public void ReturnPressesTheStartButtonWhichPlaysItsSoundAndLoadsTheMapAfterItsDelay()
        {
            // Gives the map scene an object to build when it loads.
            Player.Register("map", () => new GameObject("WorldMap"));
            Launcher.Start();
            Player.Run(1.5f);

            Player.Press("Return");
            // The sound plays on the press itself.
            Assert.Contains("[DoctorAudio] Play sfx_ui_touchtostart", Player.Log);
            Player.Run(0.4f);
            // The map has not loaded at 0.4 seconds but has by 0.6, so the load delay falls
            // between them.
            Assert.Equal("title", Application.loadedLevelName);
            Player.Run(0.2f);
            Assert.Equal("map", Application.loadedLevelName);
        }

        [Fact]
        public void OnlyConfirmOptionExtraAndStartPressTheStartButton()
        {
            Launcher.Start();
            Player.Run(1.5f);

            foreach (string ignored in new[] { "Escape", "UpArrow", "pad:DPadLeft", "pad:LeftBumper" })
            {
                // Each ignored input gets 0.3 seconds, and none of them may play the start sound.
                Player.Press(ignored);
                Player.Run(0.3f);
            }
            Assert.DoesNotContain("[DoctorAudio] Play sfx_ui_touchtostart", Player.Log);

            Player.Press("pad:Action1");
            Assert.Contains("[DoctorAudio] Play sfx_ui_touchtostart", Player.Log);
        }

        [Fact]
        public void ReturningToTheTitleShowsTheMenuAtOnce()
        {
            Launcher.Start();
            Player.Run(1.5f);
            // Loads the title with no delay; one frame later the menu shows without the splash.
            LoadingManager.LoadScene(EProjectScene.Title, 0f, false);
            Player.Frame();

            Assert.Contains("\"PRESS START\"", Player.Screen());
            Assert.DoesNotContain("BRANEVIA", Player.Screen());
        }
    }
}
