/*
 * Tests of pad navigation across scenes. Each test launches a scene and then sends pad buttons or
 * keys through Nav, which gives 0.5 seconds after each press. This makes the counts of DPad
 * presses the route to a control. The tests then check highlights, toggled settings and loaded
 * scenes on the screen dump, the log, live game objects and the profile. One test instead builds a
 * UINavControlGrid directly, to check how it chooses its active control.
 */
using System.Collections.Generic;
using Branevia.HorizonChase.UINavigation.UIAction;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The pad navigates the race's pause menu, confirmation and results, and the map's options, event banner and promo.</summary>
    public class PadNavigationJobTests : GameTest
    {
        /// <summary>A pad button or key, then time for the nav context to take it and change.</summary>
        private static void Nav(string p_input, int p_times = 1)
        {
            // Each repeat is a separate press followed by half a second, so Nav("pad:DPadDown", 4)
            // moves four steps.
            for (int i = 0; i < p_times; i++)
            {
                Player.Press(p_input);
                Player.Run(0.5f);
            }
        }

        [Fact]
        public void ThePadTogglesTheMusicInThePauseMenuResumesQuitsAndSwitchesTheEffectsInTheMapOptions()
        {
            PlayerItemValidator.Validate();
            UserProfilePersistence.Instance.SetSeenUnlockAnimation();
            // Marking these tutorial steps as seen keeps tutorial popups out of the pad's path.
            UserProfilePersistence.Instance.SetSeenTutorialStep(TutorialSteps.FinishedTutorialRace);
            UserProfilePersistence.Instance.SetSeenTutorialStep(TutorialSteps.FirstClickedCity);
            Launcher.Start("game");
            Player.Run(5.2f);
            Nav("pad:Start");
            // Four downs from the top of the pause menu reach the Music toggle.
            Nav("pad:DPadDown", 4);
            Nav("pad:Action1");
            Assert.Contains("[ ] IngameUI/Pause/Music", Player.Screen());
            // Toggling it in the pause menu turns music off in the saved profile.
            Assert.False(UserProfilePersistence.Instance.UserProfile.MusicOn);

            // Two more downs reach the control that resumes the race.
            Nav("pad:DPadDown", 2);
            Nav("pad:Action1");
            Assert.DoesNotContain("PAUSED", Player.Screen());
            float travelled = RRApplication.Instance.Game.PlayerCar.CurrentTravelled;
            Player.Press("UpArrow", 1f);
            // Holding UpArrow for a second after resuming moves the car further, so the race
            // really runs.
            Assert.True(RRApplication.Instance.Game.PlayerCar.CurrentTravelled > travelled);

            Nav("pad:Start");
            // Three ups lead to Quit, whose confirmation is then accepted with Action1.
            Nav("pad:DPadUp", 3);
            Nav("pad:Action1");
            Assert.Contains("\"QUIT\"  (IngameUI/Confirmation/Title)", Player.Screen());
            Nav("pad:Action1");
            Player.Run(1f);
            Assert.Equal("map", Application.loadedLevelName);

            // Two ups reach the map's top row and two rights reach the options button; one down
            // then reaches SFX.
            Nav("pad:DPadUp", 2);
            Nav("pad:DPadRight", 2);
            Nav("pad:Action1");
            Nav("pad:DPadDown");
            Nav("pad:Action1");
            Assert.Contains("[button] Canvas/Options/SFX/Off", Player.Screen());
            Assert.False(AudioManager.SFXOn);
            // Action2 closes the options.
            Nav("pad:Action2");
            Assert.DoesNotContain("Canvas/Options/", Player.Screen());
            Nav("pad:Action1");
            // The reopened options show Music off, as set back in the pause menu.
            Assert.Contains("[button] Canvas/Options/Music/Off", Player.Screen());
        }

        [Fact]
        public void ThePadOpensTheEventBannersRaceAndPastItTheServedPromosLinkFromTheHudRow()
        {
            ServePromo("{\"PromoDatas\":[{\"Image\":\"spring.png\",\"Link\":\"https://example.org/spring\",\"Event\":\"start\"}]}");
            PlayerItemValidator.Validate();
            UserProfilePersistence.Instance.SetSeenUnlockAnimation();
            UserProfilePersistence.Instance.SetSeenTutorialStep(TutorialSteps.FinishedTutorialRace);
            Launcher.Start("map");
            // Waits for the promo image as in the map tests, sleeping 10 ms a frame for up to 200
            // frames.
            for (int frames = 0; Player.Find("Canvas/Promo").GetComponent<UnityEngine.UI.RawImage>().texture == null && frames < 200; frames++)
            {
                System.Threading.Thread.Sleep(10);
                Player.Frame();
            }
            Player.Run(1f);

            // Two ups reach the top row, and three rights reach the event banner.
            Nav("pad:DPadUp", 2);
            Nav("pad:DPadRight", 3);
            Nav("pad:Action1");
            Assert.Contains("\"Chinese New Year\"  (Canvas/WorldMap/RaceSelection/Tracks/Event/Race1/Name)", Player.Screen());
            Nav("pad:Action2");
            Assert.DoesNotContain("Canvas/WorldMap/RaceSelection/", Player.Screen());
            // After Action2 closes race selection, one more right moves past the banner to the
            // promo.
            Nav("pad:DPadRight");
            Nav("pad:Action1");
            Assert.Contains("[Application] Open URL: https://example.org/spring", Player.Log);
        }

        [Fact]
        public void OnceAPadIsUsedTheSelectedControlIsHighlightedAndTheHighlightMovesWithTheDPad()
        {
            Launcher.Start("game");
            Player.Run(5.2f);
            // Pausing with the "Pause" key, not the pad, shows no highlight.
            Nav("Pause");
            Assert.DoesNotContain("SELECTED", Player.Screen());
            // The first pad press shows the highlight, on Retry.
            Nav("pad:DPadDown");
            Assert.Contains("\"SELECTED\"  (IngameUI/Pause/Retry/Highlight)", Player.Screen());
            Nav("pad:DPadDown");
            Assert.Contains("\"SELECTED\"  (IngameUI/Pause/Controls/Highlight)", Player.Screen());
            // Moving on leaves only one highlight, the Controls one.
            Assert.DoesNotContain("Retry/Highlight", Player.Screen());
        }

        [Fact]
        public void ThePadReachesTheHeartFromThePauseMenuThenPagesTheCardsAndTakesTheMapButton()
        {
            // "map" is registered as a scene that builds a single WorldMap object, so the card's
            // map button has a scene to load.
            Player.Register("map", () => new GameObject("WorldMap"));
            Launcher.Start("san_francisco_01");
            Player.Run(6f);
            Nav("pad:Start");
            // One up from the pause menu's start reaches the heart, which loads easter_egg.
            Nav("pad:DPadUp");
            Nav("pad:Action1");
            Player.Run(1f);
            Assert.Equal("easter_egg", Application.loadedLevelName);
            for (int card = 1; card <= 3; card++)
            {
                // Each Action1 turns a card; three of them reach the last card.
                Nav("pad:Action1");
                Player.Run(1f);
            }
            Assert.Contains("CARD 3 OF 3", Player.Screen());
            Nav("pad:DPadDown");
            Assert.Contains("\"SELECTED\"  (Canvas/Map/Highlight)", Player.Screen());
            Nav("pad:Action1");
            Player.Run(1f);
            Assert.Equal("map", Application.loadedLevelName);
        }

        [Fact]
        public void ThePadTakesTheExpansionChecksDownloadButton()
        {
            Launcher.Start("obb_check");
            Player.Run(1f);
            Nav("pad:Action1");
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(DataDir, "obb", "main.obb")));
        }

        [Fact]
        public void ASelectionHiddenSinceGivesWayToTheFirstShownControlAndTheListenersHearIt()
        {
            UINavControl hidden = new GameObject("Hidden").AddComponent<UINavControl>();
            UINavControl shown = new GameObject("Shown").AddComponent<UINavControl>();
            UINavControlGrid grid = new UINavControlGrid();
            grid.AddRow(new List<UINavControl> { hidden, shown });
            // Hidden is deactivated after being added to the row, and the listener is added after
            // that.
            hidden.gameObject.SetActive(false);
            UINavControl heard = null;
            grid.AddControlActivationListener(p_control => heard = p_control);

            // When ActiveControl is read, the grid has skipped the inactive first control, and the
            // listener has been told of Shown.
            Assert.Equal(shown, grid.ActiveControl);
            Assert.Equal(shown, heard);
        }

        [Fact]
        public void ActionTwoFiresTheControllerSchemesNitroAndNeverPausesTheRace()
        {
            PlayerItemValidator.Validate();
            // The controller scheme maps Action2 to nitro.
            UserProfilePersistence.Instance.SetInputType(EInputType.Controller);
            Launcher.Start("game");
            Player.Run(6f);
            int nitros = RRApplication.Instance.Game.PlayerCar.PropertyManager.RemainingNitroUses;
            Nav("pad:Action2");
            Assert.DoesNotContain("PAUSED", Player.Screen());
            // A single Action2 uses exactly one nitro.
            Assert.Equal(nitros - 1, RRApplication.Instance.Game.PlayerCar.PropertyManager.RemainingNitroUses);
            Nav("pad:Start");
            Assert.Contains("PAUSED", Player.Screen());
        }

        [Fact]
        public void CancelLeavesTheConfirmationForThePauseMenuAndTheResultsFirstConfirmOnlySkipsTheCounting()
        {
            Launcher.Start("game");
            Player.Run(5.2f);
            Nav("Pause");
            Nav("pad:DPadDown");
            Nav("pad:Action1");
            Assert.Contains("\"RETRY\"  (IngameUI/Confirmation/Title)", Player.Screen());
            // The first Action2 leaves the confirmation for the pause menu, and the second closes
            // the pause menu.
            Nav("pad:Action2");
            Assert.DoesNotContain("RETRY", Player.Screen());
            Nav("pad:Action2");
            Assert.DoesNotContain("PAUSED", Player.Screen());

            GameManager game = RRApplication.Instance.Game;
            // Reporting a lap one past the total ends the race and brings up the results.
            game.PlayerCar.OnLapChange(game.TotalLaps + 1);
            Player.Run(0.6f);
            // Counting starts from 0.
            Assert.Contains("\"0\"  (IngameUI/ResultsAndRewards/Rewards/Total)", Player.Screen());
            Nav("pad:Action1");
            // The first Action1 jumps the total to the remaining fuel, and the race scene stays
            // loaded.
            Assert.Contains("\"" + game.RemainingFuel + "\"  (IngameUI/ResultsAndRewards/Rewards/Total)", Player.Screen());
            Assert.Equal(StaticData.Race.ItemId, Application.loadedLevelName);
            // A second Action1 leaves the results for the map.
            Nav("pad:Action1");
            Player.Run(1f);
            Assert.Equal("map", Application.loadedLevelName);
        }
    }
}
