/*
 * Tests the congratulations screen for the California cup and the profile rules that decide what
 * it shows. Result puts a race into the profile with a finishing position, a pro-score flag and
 * tokens. RaceEnd repeats what the end of a race does: it validates, updates the cup's
 * congratulations and commits. The Job tests launch the congratulations scene and read
 * Player.Screen. The Rules tests check the CupProgress counts, the 100% check, and when a cup goes
 * into CongratsPending, CongratsFinished, CongratsGolden or CongratsCompleted. DeviceCopy reads
 * the committed profile back from PlayerPrefs, so a check sees what was stored and not only the
 * in-memory profile.
 */
using System.Linq;
using com.branevia.retroracers.model.item.game.cup;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.player.race;
using Host;
using LitJson;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The congratulations screen for a finished or 100% completed cup, and the progress rules it shows.</summary>
    public class CongratulationsJobTests : GameTest
    {
        private const string c_california = "01_california";

        /// <summary>
        /// Six races of the cup. The progress test counts 7 races for California; death_valley, the
        /// seventh, is added only in the 100% test.
        /// </summary>
        private static readonly string[] s_californiaRaces = { "tutorial", "san_francisco_01", "san_francisco_02", "san_francisco_03", "sequoia_national_park_01", "sequoia_national_park_02" };

        private static UserProfile DeviceCopy()
        {
            return JsonMapper.ToObject<UserProfile>(PlayerPrefs.GetString("user_profile"));
        }

        private static Cup California
        {
            get { return GameItemContainer.Instance.GetGameItem<Cup>(c_california); }
        }

        /// <summary>
        /// Reuses the player's race when the container has one; otherwise it builds one from the
        /// game race. The position, pro score and tokens are set after the race is added to the
        /// profile.
        /// </summary>
        private static void Result(string p_raceId, int p_position, bool p_proScore = false, int p_tokens = 0)
        {
            PlayerRace race = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>(p_raceId)
                ?? new PlayerRace(GameItemContainer.Instance.GetGameItem<Race>(p_raceId));
            UserProfilePersistence.Instance.AddPlayerRaceToUserProfile(race, false);
            race.BestPosition = p_position;
            race.HasProScore = p_proScore;
            race.TokensCollected = p_tokens;
        }

        /// <summary>What the end of a race of the cup does: results validated, then the cup's congratulations updated and the profile stored.</summary>
        private static void RaceEnd(string p_cupId)
        {
            PlayerItemValidator.Validate(false);
            UserProfilePersistence.Instance.UpdateCongratulations(p_cupId);
            UserProfilePersistence.Instance.CommitProfile();
        }

        #region Job

        [Fact]
        public void TheRaceThatFinishesACupLeadsToItsCardsThenTheButtonGoesOnToTheMap()
        {
            PlayerItemValidator.Validate();
            foreach (string race in s_californiaRaces)
            {
                // Every race is won with 10 tokens each, and only the tutorial has a pro score.
                // That gives the 60 tokens, 6 gold trophies and 1 pro score the screen is expected
                // to show.
                Result(race, 1, race == "tutorial", 10);
            }
            RaceEnd(c_california);

            Launcher.Start("congratulations");
            // The map scene gets one WorldMap object, so the load that follows a click on Continue
            // can be checked by the level name.
            Player.Register("map", () => new GameObject("WorldMap"));
            Player.Run(0.5f);

            string screen = Player.Screen();
            Assert.Contains("\"Congratulations!\"  (Canvas/Congratulations/Title)", screen);
            Assert.Contains("\"60\"  (Canvas/Congratulations/Tokens)", screen);
            Assert.Contains("\"You finished\"  (Canvas/Congratulations/Finished/CupDescription)", screen);
            Assert.Contains("\"California cup\"  (Canvas/Congratulations/Finished/CupName)", screen);
            Assert.DoesNotContain("100% complete!", screen);
            Assert.Contains("\"Gold trophies\"  (Canvas/Congratulations/Cards/Trophies/Title)\n\"6\"  (Canvas/Congratulations/Cards/Trophies/Amount)\n\"/7\"", screen);
            Assert.Contains("\"Pro scores\"  (Canvas/Congratulations/Cards/ProScores/Title)\n\"1\"  (Canvas/Congratulations/Cards/ProScores/Amount)\n\"/7\"", screen);
            Assert.Contains("\"Cars unlocked\"  (Canvas/Congratulations/Cards/Cars/Title)\n\"1\"  (Canvas/Congratulations/Cards/Cars/Amount)\n\"/2\"", screen);
            Assert.Contains("\"Upgrades\"  (Canvas/Congratulations/Cards/Upgrades/Title)\n\"3\"  (Canvas/Congratulations/Cards/Upgrades/Amount)\n\"/3\"", screen);
            // With six gold trophies out of seven races, the cup is recorded as golden and not as
            // completed. Once the screen has been shown, nothing is left pending.
            Assert.Empty(DeviceCopy().CongratsPending);
            Assert.Equal(new[] { c_california }, DeviceCopy().CongratsGolden);
            Assert.Empty(DeviceCopy().CongratsCompleted);

            Assert.True(Player.Click("Canvas/Continue"));
            Player.Run(0.2f);
            Assert.Equal("map", Application.loadedLevelName);
        }

        [Fact]
        public void ACupCompleted100PercentIsShownFromTheSavedProfileAfterARelaunch()
        {
            PlayerItemValidator.Validate();
            foreach (string race in s_californiaRaces.Append("death_valley"))
            {
                // All seven races are won with pro scores, which fills both race-based counts up
                // to 7.
                Result(race, 1, true);
            }
            RaceEnd(c_california);
            // Relaunch comes before the scene starts, so what the screen shows has to come from
            // the committed profile.
            Relaunch();

            Launcher.Start("congratulations");
            Player.Run(0.5f);

            string screen = Player.Screen();
            Assert.Contains("\"California cup completed!\"  (Canvas/Congratulations/Completed100/CupName)", screen);
            Assert.Contains("\"100% complete!\"  (Canvas/Congratulations/Completed100/CupDescription)", screen);
            Assert.DoesNotContain("You finished", screen);
            Assert.Contains("\"/2\"  (Canvas/Congratulations/Cards/Cars/Total)", screen);
            Assert.Empty(DeviceCopy().CongratsPending);
            Assert.Equal(new[] { c_california }, DeviceCopy().CongratsCompleted);
        }

        #endregion

        #region Rules

        [Fact]
        public void TheProgressCountsTheCupsGoldTrophiesProScoresOwnedPrizeCarsAndGoldenCities()
        {
            PlayerItemValidator.Validate();
            Result("tutorial", 1, true);
            Result("san_francisco_01", 1);
            Result("san_francisco_02", 1);
            Result("san_francisco_03", 2);
            // Validating again after the results, as RaceEnd does, before the progress is read.
            PlayerItemValidator.Validate();

            // The order is races, first places, pro scores, pro-score total, cars unlocked, cars
            // total, upgrades unlocked and upgrades total. First places are 3 because the
            // tutorial, san_francisco_01 and san_francisco_02 were won and san_francisco_03 came
            // second; only the tutorial has a pro score.
            CupProgress california = PlayerItemUtils.GetPlayerProgress(California);
            Assert.Equal(new[] { 7, 3, 1, 7, 0, 2, 1, 3 }, new[] { california.RaceCount, california.FirstPlaces, california.ProScores, california.ProScoreTotal,
                california.CarsUnlocked, california.CarsTotal, california.UpgradesUnlocked, california.UpgradesTotal });

            // Brazil has no results, so all its unlocked counts are 0, beside totals of 6, 6, 2
            // and 2.
            CupProgress brazil = PlayerItemUtils.GetPlayerProgress(GameItemContainer.Instance.GetGameItem<Cup>("02_brazil"));
            Assert.Equal(new[] { 6, 0, 0, 6, 0, 2, 0, 2 }, new[] { brazil.RaceCount, brazil.FirstPlaces, brazil.ProScores, brazil.ProScoreTotal,
                brazil.CarsUnlocked, brazil.CarsTotal, brazil.UpgradesUnlocked, brazil.UpgradesTotal });
        }

        [Fact]
        public void ACupIsCompleted100PercentOnlyWhenEveryCountHasReachedItsTotal()
        {
            // Read in the progress test's order, each false case lowers one count below its total:
            // first places, pro scores, cars unlocked or upgrades unlocked.
            Assert.True(PlayerItemUtils.HasCompletedCupPro(7, 7, 7, 7, 2, 2, 3, 3));
            Assert.False(PlayerItemUtils.HasCompletedCupPro(7, 6, 7, 7, 2, 2, 3, 3));
            Assert.False(PlayerItemUtils.HasCompletedCupPro(7, 7, 6, 7, 2, 2, 3, 3));
            Assert.False(PlayerItemUtils.HasCompletedCupPro(7, 7, 7, 7, 1, 2, 3, 3));
            Assert.False(PlayerItemUtils.HasCompletedCupPro(7, 7, 7, 7, 2, 2, 2, 3));
        }

        [Fact]
        public void ACupIsCongratulatedAndReportedOnceWhenFinishedAndAgainWhenGoldenButNeverATimeTrialEvent()
        {
            PlayerItemValidator.Validate();
            // A single win does not finish the cup, so nothing is queued and no cup is named for
            // the screen.
            Result("tutorial", 1);
            RaceEnd(c_california);
            Assert.Empty(UserProfilePersistence.Instance.UserProfile.CongratsPending);
            Assert.Null(StaticData.CongratulationsCupId);

            // Third place in all six races finishes the cup. It is queued as pending, and
            // StaticData names it for the congratulations screen.
            foreach (string race in s_californiaRaces)
            {
                Result(race, 3);
            }
            RaceEnd(c_california);
            Assert.Equal(new[] { c_california }, DeviceCopy().CongratsPending);
            Assert.Equal(c_california, StaticData.CongratulationsCupId);

            // Marking it given moves the cup from pending to CongratsFinished. The id is cleared
            // here by hand.
            UserProfilePersistence.Instance.SetCongratsGiven(c_california);
            StaticData.CongratulationsCupId = string.Empty;
            Assert.Empty(DeviceCopy().CongratsPending);
            Assert.Equal(new[] { c_california }, DeviceCopy().CongratsFinished);
            Assert.Empty(DeviceCopy().CongratsGolden);
            // A further race end without a better result queues nothing and leaves the cleared id
            // as it was.
            RaceEnd(c_california);
            Assert.Empty(DeviceCopy().CongratsPending);
            Assert.Equal(string.Empty, StaticData.CongratulationsCupId);

            // Winning all six makes the cup golden, which queues it once more.
            foreach (string race in s_californiaRaces)
            {
                Result(race, 1);
            }
            RaceEnd(c_california);
            Assert.Equal(new[] { c_california }, DeviceCopy().CongratsPending);

            // An event race is won with a pro score and ended under its event cup id. It adds
            // nothing to pending.
            Result("event_chinese_new_year", 1, true);
            RaceEnd("ev_chinese_new_year");
            Assert.Equal(new[] { c_california }, DeviceCopy().CongratsPending);
            // Over both congratulations, the CupCompleted analytics event is sent once, with type
            // Completed. The California achievement is recorded, and no GameCompleted event is
            // sent.
            Assert.Single(Player.Log, l => l.StartsWith("Analytics event CupCompleted {\"CupId\":\"01_california\",\"CupRaceCount\":0,\"CompletionType\":\"Completed\""));
            Assert.Contains("[PlayGames] Recorded: achievement " + HCAndroidConstants.achievement_california_completed + " unlocked.", Player.Log);
            Assert.DoesNotContain(Player.Log, l => l.StartsWith("Analytics event GameCompleted"));
        }

        #endregion
    }
}
