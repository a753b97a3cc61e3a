/*
 * Plays the world map scene by clicks and by pad or key presses, and reads its screen text to
 * check each step. It covers the cups and their cities, the three-race panel, the car selection
 * with its stats and upgrade previews, and the start of a race. A second group checks the rules
 * behind these: cups and cities locked by token count, bonus cities, races not yet reached, the
 * modal queue's priorities and the first visit's pop-ups. Each test validates a profile, launches
 * the map and registers a scene per race so that a race start can load.
 */
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.game.upgrade;
using com.branevia.retroracers.model.item.player.race;
using com.branevia.retroracers.model.item.player.upgrade;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The world map scene: cups, cities, races, cars and upgrades, the map's menus, pop-ups and HUD.</summary>
    public class MapJobTests : GameTest
    {
        /// <summary>
        /// Screen paths shared by the tests: the first cup's cities, the race panel and the car
        /// selection.
        /// </summary>
        private const string c_california = "Canvas/WorldMap/Cups/Content/01_california/";
        private const string c_tracks = "Canvas/WorldMap/RaceSelection/Tracks/";
        private const string c_cars = "Canvas/WorldMap/RaceSelection/CarSelection/";

        /// <summary>The map after the title's profile check; with p_seen, its first visit's pop-ups were already seen.</summary>
        private static void StartMap(bool p_seen = true)
        {
            PlayerItemValidator.Validate();
            if (p_seen)
            {
                UserProfilePersistence.Instance.SetSeenUnlockAnimation();
                UserProfilePersistence.Instance.SetSeenTutorialStep(TutorialSteps.FinishedTutorialRace);
                UserProfilePersistence.Instance.SetSeenTutorialStep(TutorialSteps.FirstClickedCity);
            }
            Launcher.Start("map");
            // Each race id gets an empty scene of that name, so clicking Race loads a level whose
            // name can be compared with StaticData.Race.ItemId.
            foreach (Race race in GameItemContainer.Instance.GetItemsOfType<Race>())
            {
                Player.Register(race.ItemId, () => new GameObject("Race"));
            }
            Player.Run(1f);
        }

        private static void Click(string p_path, float p_wait = 0.5f)
        {
            // The path is passed as the assertion's message, so a failed click names the object it
            // could not find.
            Assert.True(Player.Click(p_path), p_path);
            Player.Run(p_wait);
        }

        /// <summary>A pad button or key, then time for the nav context to take it and change.</summary>
        private static void Nav(string p_input)
        {
            Player.Press(p_input);
            Player.Run(0.5f);
        }

        #region Jobs

        [Fact]
        public void TheMapShowsTheCupsCitiesAndTokensAndClicksPickACityARaceAndACarThenGoRacing()
        {
            StartMap();

            string screen = Player.Screen();
            // A fresh profile has 0 tokens, San Francisco shows 0 of its 3 races done, and the
            // bonus city's lock shows a cost of 60 tokens.
            Assert.Contains("\"0\"  (Canvas/Hud/Tokens)", screen);
            Assert.Contains("\"California cup\"  (Canvas/WorldMap/CupTitle/Title)", screen);
            Assert.Contains("\"San Francisco\"  (" + c_california + "city_1/Name)\n\"0/3\"", screen);
            Assert.Contains("[button] " + c_california + "city_2/city_button_select", screen);
            Assert.Contains("\"60\"  (" + c_california + "bonus_1/LockedBonus/Tokens)", screen);

            Click(c_california + "city_1/city_button_select");
            Assert.Contains("\"San Francisco 3\"  (" + c_tracks + "ThreeRaces/Race3/Name)", Player.Screen());
            Click(c_tracks + "ThreeRaces/Race1");
            Click(c_tracks + "Next");
            Assert.Contains("\"Cruiser\"  (" + c_cars + "Name)", Player.Screen());
            // 0.2 s is enough for the race scene to load; the car shown first, cruiser, is saved
            // as the last chosen car.
            Click(c_cars + "Race", 0.2f);

            Assert.Equal(StaticData.Race.ItemId, Application.loadedLevelName);
            Assert.Equal("san_francisco_01", StaticData.Race.ItemId);
            Assert.Equal("cruiser", UserProfilePersistence.Instance.GetLastChosenCar());
        }

        [Fact]
        public void TheCarSelectionBrowsesTheCarsWithTheirStatsAndALockedCarCannotRace()
        {
            StartMap();
            Click(c_california + "city_1/city_button_select");
            Click(c_tracks + "ThreeRaces/Race1");
            Click(c_tracks + "Next");
            Assert.Contains("\"Medium\"  (" + c_cars + "Stats/Nitro/Value)", Player.Screen());
            Assert.Null(Player.Find(c_cars + "Previous"));

            // The second car is locked, and Race on it keeps the map scene loaded.
            Click(c_cars + "Next");
            Assert.Contains("\"LOCKED\"", Player.Screen());
            Click(c_cars + "Race");
            Assert.Equal("map", Application.loadedLevelName);

            Click(c_cars + "Previous");
            Assert.DoesNotContain("\"LOCKED\"", Player.Screen());
            Click(c_cars + "Race", 0.2f);
            Assert.Equal(StaticData.Race.ItemId, Application.loadedLevelName);
        }

        [Fact]
        public void AnInstalledUpgradeRaisesTheCarsStatAndEachUpgradesButtonPreviewsItsShare()
        {
            PlayerItemValidator.Validate();
            // The nitro upgrade goes into the profile before the map starts, which lifts the nitro
            // stat from Medium to High.
            UserProfilePersistence.Instance.AddPlayerUpgradeToUserProfile(new PlayerUpgrade(GameItemContainer.Instance.GetGameItem<Upgrade>("nitro")), true);
            StartMap();
            Click(c_california + "city_1/city_button_select");
            Click(c_tracks + "ThreeRaces/Race1");
            Click(c_tracks + "Next");
            Assert.Contains("\"High\"  (" + c_cars + "Stats/Nitro/Value)", Player.Screen());

            // An upgrade's button toggles its preview: the first click shows +33% on nitro, the
            // second clears it, and engine previews +5% on speed.
            Click(c_cars + "Upgrades/nitro");
            Assert.Contains("\"+33%\"  (" + c_cars + "Stats/Nitro/Upgrade)", Player.Screen());
            Click(c_cars + "Upgrades/nitro");
            Assert.DoesNotContain("+33%", Player.Screen());
            Click(c_cars + "Upgrades/engine");
            Assert.Contains("\"+5%\"  (" + c_cars + "Stats/Speed/Upgrade)", Player.Screen());
        }

        [Fact]
        public void AnUpgradesPreviewStaysShownOnTheBarAsTheCarChanges()
        {
            StartMap();
            Click(c_california + "city_1/city_button_select");
            Click(c_tracks + "ThreeRaces/Race1");
            Click(c_tracks + "Next");
            Click(c_cars + "Upgrades/nitro");
            Click(c_cars + "Next");
            Click(c_cars + "Previous");

            CarStatsElement nitro = Player.Find(c_cars + "Stats/Nitro").GetComponent<CarStatsElement>();
            // Reads a private bar image's fill amount through reflection, to compare the preview
            // bar with the installed-upgrade bar.
            System.Func<string, float> fill = p_bar => ((UnityEngine.UI.Image)typeof(CarStatsElement).GetField(p_bar, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(nitro)).fillAmount;
            Assert.Contains("\"+33%\"  (" + c_cars + "Stats/Nitro/Upgrade)", Player.Screen());
            // After Next and Previous the nitro preview is still on, with its bar filled past the
            // installed one.
            Assert.True(fill("m_imgBarSelectedUpgrade") > fill("m_imgBarUpgrade"));
        }

        [Fact]
        public void ThePadAndTheKeysMoveTheSelectionAndConfirmThroughCityRaceAndCar()
        {
            StartMap();
            // Return opens the focused city, which is the first one.
            Nav("Return");
            Assert.Contains("\"San Francisco 3\"", Player.Screen());

            Nav("pad:Action1");
            Assert.Contains("[x] " + c_tracks + "ThreeRaces/Race1", Player.Screen());
            // Down, Right and then Action1 reach the car selection.
            Nav("DownArrow");
            Nav("RightArrow");
            Nav("pad:Action1");
            Assert.Contains("\"Cruiser\"  (" + c_cars + "Name)", Player.Screen());

            Nav("pad:DPadRight");
            Assert.Contains("\"LOCKED\"", Player.Screen());
            Nav("pad:DPadLeft");
            Nav("pad:Action1");
            // An extra 0.2 s for the race scene to load after the confirm.
            Player.Run(0.2f);
            Assert.Equal(StaticData.Race.ItemId, Application.loadedLevelName);
            Assert.Equal("san_francisco_01", StaticData.Race.ItemId);
        }

        [Fact]
        public void TheFirstVisitsPopUpsComeByPriorityAndTheCupUnlockWaitsForItsTransition()
        {
            // Without the seen flags, the unlock pop-up is absent during the first second and
            // shows by 2.5 s. It is marked seen once it appears.
            StartMap(false);
            Assert.DoesNotContain("California is open", Player.Screen());
            Player.Run(1.5f);
            Assert.Contains("\"California is open: race its cities!\"  (Canvas/Modal/Popup/Description)", Player.Screen());
            Assert.True(UserProfilePersistence.Instance.UserProfile.HasSeenUnlockAnimation);

            // The tutorial pop-up follows the unlock one. Once it is closed, its step is stored as
            // seen and Action1 reaches the city's race panel.
            Nav("pad:Action1");
            Assert.Contains("\"Well done!\"  (Canvas/Modal/Popup/Title)", Player.Screen());
            Click("Canvas/Modal/Popup/Ok", 1f);
            Assert.Null(Player.Find("Canvas/Modal/Popup"));
            Assert.True(UserProfilePersistence.Instance.HasSeenTutorialStep(TutorialSteps.FinishedTutorialRace));

            Nav("pad:Action1");
            Assert.Contains("\"San Francisco 1\"", Player.Screen());
        }

        [Fact]
        public void TheHudButtonsOpenTheAchievementsTheLeaderboardsAndTheQuests()
        {
            StartMap();
            Click("Canvas/Hud/Achievements");
            Click("Canvas/Hud/Leaderboards");
            Click("Canvas/Hud/Quests");
            // Each HUD button logs its screen being shown, and the checks do not depend on the
            // log's order.
            Assert.Contains("[PlayGames] Showed the quests screen.", Player.Log);
            Assert.Contains("[PlayGames] Showed the achievements screen.", Player.Log);
            Assert.Contains("[PlayGames] Showed the leaderboard screen.", Player.Log);
        }

        #endregion

        #region Rules

        [Fact]
        public void ACupWithoutTheTokensShowsItsPriceAndNoCities()
        {
            StartMap();
            // California's 0 tokens fall short of the next cup's 100, so that cup shows its price
            // and no city buttons; DPadLeft goes back to California.
            Click("Canvas/WorldMap/NextCup", 1f);
            string screen = Player.Screen();
            Assert.Contains("\"100\"  (Canvas/WorldMap/CupLocked/Tokens)", screen);
            Assert.DoesNotContain("city_button_select", screen);

            Nav("pad:DPadLeft");
            Player.Run(0.5f);
            Assert.Contains("[button] " + c_california + "city_1/city_button_select", Player.Screen());
            Assert.Null(Player.Find("Canvas/WorldMap/CupLocked"));
        }

        [Fact]
        public void AnOpenCupsCityOutsideTheFreeOnesShowsTheUnlockButtonInsteadOfItsRaces()
        {
            PlayerItemValidator.Validate();
            // 120 tokens on the first race open the bonus city, whose pop-up has to be closed
            // before moving on. Brazil's city_3 still shows Unlock rather than its race button.
            PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>("san_francisco_01").TokensCollected = 120;
            StartMap();
            Player.Run(1f);
            Assert.Contains("\"Bonus city unlocked!\"", Player.Screen());
            Click("Canvas/Modal/Popup/Ok", 1f);
            Click("Canvas/WorldMap/NextCup", 1f);

            string screen = Player.Screen();
            Assert.Contains("\"Brazil cup\"", screen);
            Assert.Contains("[button] Canvas/WorldMap/Cups/Content/02_brazil/city_3/Unlock", screen);
            Assert.DoesNotContain("02_brazil/city_3/city_button_select", screen);
        }

        [Fact]
        public void AYesNoModalWaitsBehindALowerPriorityValueAndNoRunsOnlyItsOwnAction()
        {
            StartMap();
            string answer = null;
            // The tutorial-priority yes/no modal is queued before the normal one, yet Hello shows
            // first, so a normal-priority modal goes ahead of a tutorial one.
            ModalManager.AddModal("Reset?", "All progress is lost.", () => answer = "yes", () => answer = "no", ModalManager.TutorialPriority);
            ModalManager.AddModal("Hello", "First in the queue.", () => answer = "ok", ModalManager.NormalPriority);
            Player.Run(1f);
            Assert.Contains("\"Hello\"", Player.Screen());
            Assert.Null(Player.Find("Canvas/Modal/Popup/Yes"));

            Click("Canvas/Modal/Popup/Ok", 1f);
            Assert.Equal("ok", answer);
            Assert.Contains("\"Reset?\"", Player.Screen());
            Assert.Null(Player.Find("Canvas/Modal/Popup/Ok"));
            // No runs only its own action, and with the queue empty the popup is gone.
            Click("Canvas/Modal/Popup/No", 1f);
            Assert.Equal("no", answer);
            Assert.Null(Player.Find("Canvas/Modal/Popup"));
        }

        [Fact]
        public void ABonusCityOpensAtItsTokenCostAndItsContractRaceIsChosenAsItsPanelOpens()
        {
            StartMap();
            // With 0 tokens the bonus city has no select button; with 60 on the first race, it
            // opens at the cost shown on its lock.
            Assert.Null(Player.Find(c_california + "bonus_1/city_button_select"));

            PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>("san_francisco_01").TokensCollected = 60;
            // StartMap runs again so the map reads the new token count.
            StartMap();
            Click(c_california + "bonus_1/city_button_select");
            Assert.Contains("\"Contract race\"  (" + c_tracks + "Bonus/Race1/Name)", Player.Screen());
            // Opening the bonus panel chooses its contract race right away, without a click on the
            // race.
            Assert.Equal("death_valley", StaticData.Race.ItemId);
        }

        [Fact]
        public void ARaceNotYetReachedCannotBePicked()
        {
            StartMap();
            Click(c_california + "city_1/city_button_select");
            Click(c_tracks + "ThreeRaces/Race2");
            // Race2 stays unchecked and no race is chosen, because Race1 is not done yet.
            Assert.Contains("[ ] " + c_tracks + "ThreeRaces/Race2", Player.Screen());
            Assert.Null(StaticData.Race);
        }

        [Fact]
        public void NextGoesOnOnlyWithARaceOfTheOpenCityChosen()
        {
            StartMap();
            Click(c_california + "city_1/city_button_select");
            Click(c_tracks + "ThreeRaces/Race1");
            // Opening a second city after choosing a race in the first leaves Next on the panel
            // instead of going to the cars.
            Click(c_california + "city_2/city_button_select");
            Click(c_tracks + "Next");
            Assert.Null(Player.Find(c_cars + "Race"));
            Assert.Contains("[button] " + c_tracks + "Next", Player.Screen());
        }

        #endregion
    }
}
