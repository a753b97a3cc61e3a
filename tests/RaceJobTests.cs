/*
 * Full-race tests driven by keys and clicks: a steered win and its play-services reports, the
 * Facebook post to a local leaderboard server and the share text, unlocks and the upgrade offer on
 * the results, fuel props, a worse finish, running out of fuel, the pause menu, retry and app
 * suspend. It also has direct checks of BaseCar, RaceDataManager and SplineManager. Play-services
 * output is read back from play_services.json under DataDir. CrossTheLine and FinishCalifornia end
 * a race by calling OnLapChange past the last lap instead of driving every lap.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using com.branevia.retroracers.model.item.player.race;
using Host;
using LeaderboardServerStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The race driven from the keyboard, running out of fuel, the
    /// results with their unlocks, share and Facebook post, the play-services reports, and the pause menu.</summary>
    public class RaceJobTests : GameTest
    {
        /// <summary>
        /// The player's record for the race StaticData holds as the current one.
        /// </summary>
        private static PlayerRace RaceRecord()
        {
            return PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>(StaticData.Race.ItemId);
        }

        private JsonElement PlayServices
        {
            // Parsed again on each access, so it reflects the latest writes.
            get { return JsonDocument.Parse(File.ReadAllText(Path.Combine(DataDir, "play_services.json"))).RootElement; }
        }

        /// <summary>Finishes the race as it stands, as crossing the line after the last lap does, and shows the results.</summary>
        private static void CrossTheLine()
        {
            // 5.2 s clears the countdown and 2 s of throttle gets the car moving. A lap past
            // TotalLaps ends the race, and 3 s lets the results appear.
            Player.Run(5.2f);
            Player.Press("UpArrow", 2f);
            GameManager game = RRApplication.Instance.Game;
            game.PlayerCar.OnLapChange(game.TotalLaps + 1);
            Player.Run(3f);
        }

        [Fact]
        public void SteeringOnTheCurvesWithNitroWinsTheRaceWithAllItsCoinsAndItsEndReportsTheAchievementScoreAndEvents()
        {
            SocialManager.Instance.Authenticate();
            Launcher.Start("san_francisco_01");
            Player.Run(5.2f);
            Player.Hold("UpArrow");
            GameManager game = RRApplication.Instance.Game;
            // At most 45 * 30 = 1350 frames. Each frame releases both steering keys and steers
            // back when the offset passes 0.3 (a positive offset steers left). It fires nitro
            // above 190 km/h when nitro is off.
            for (int i = 0; i < 45 * 30 && !game.HasGameFinished; i++)
            {
                Player.Release("LeftArrow");
                Player.Release("RightArrow");
                if (Mathf.Abs(game.PlayerCar.LateralOffset) > 0.3f)
                {
                    Player.Hold(game.PlayerCar.LateralOffset > 0f ? "LeftArrow" : "RightArrow");
                }
                if (!game.PlayerCar.IsNitroOn && game.PlayerCar.CurrentSpeedKPH > 190f)
                {
                    Player.Click("IngameUI/HUD/Nitro");
                }
                Player.Frame();
            }
            Player.Run(3f);

            string results = Player.Screen();
            Assert.Contains("\"1st\"  (IngameUI/HUD/Position)", results);
            // First place pays 10 tokens, and all 10 coins earn the pro stamp.
            Assert.Contains("\"10\"  (IngameUI/ResultsAndRewards/Rewards/PositionPrize)", results);
            Assert.Equal(1, RaceRecord().BestPosition);
            Assert.Contains("\"10\"  (IngameUI/ResultsAndRewards/Rewards/Coins)", results);
            Assert.True(RaceRecord().HasProScore);
            Assert.Equal(0, game.Collisions);
            // No collisions, so the NotASingleScratch achievement is at 100.
            Assert.Equal(100, PlayServices.GetProperty("Achievements").GetProperty(AchievementDataHolder.GetAchievementId(AchievementDataHolder.AchievementType.NotASingleScratch)).GetDouble());
            // The leaderboard score is the profile's token total.
            Assert.Equal(UserProfilePersistence.Instance.UserProfile.NumberOfTokens, PlayServices.GetProperty("Scores").GetProperty("YOUR_LEADERBOARD_ID").GetInt64());
            Assert.Equal(1, PlayServices.GetProperty("Events").GetProperty(EventsDataHolder.GetStartedRaceEventID("san_francisco_01")).GetInt64());
        }

        [Fact]
        public void TheResultsPostTheKeptTimeOnceLoggedInToFacebookAndShareTheTime()
        {
            // Port 0 lets the server pick a free port, which the game reads from LEADERBOARD_PORT.
            LeaderboardServer server = LeaderboardServer.Start(0);
            Environment.SetEnvironmentVariable("LEADERBOARD_PORT", server.Port.ToString());
            try
            {
                Launcher.Start("san_francisco_01");
                CrossTheLine();
                // The first click logs in; after 2.5 s the second click posts.
                Player.Click("IngameUI/ResultsAndRewards/Facebook");
                Player.Run(2.5f);
                Player.Click("IngameUI/ResultsAndRewards/Facebook");
                Player.Frame();

                // The posted time is in whole milliseconds, truncated.
                long time = (long)(RRApplication.Instance.Game.PlayerCar.LapTimes.TotalTime * 1000);
                string scores = new HttpClient().GetStringAsync("http://127.0.0.1:" + server.Port + "/scores?track=san_francisco_01").Result;
                Assert.Contains("{\"fbid\":\"local\",\"time\":" + time + "}", scores);

                Player.Click("IngameUI/ResultsAndRewards/Share");
                Player.Run(0.2f);
                TimeSpan total = TimeSpan.FromSeconds(RRApplication.Instance.Game.PlayerCar.LapTimes.TotalTime);
                // Minutes, seconds and hundredths: for example, 83.456 s reads 01'23"45.
                string shared = string.Format("Check out my time on San Francisco 1: {0:00}'{1:00}\"{2:00}!", (int)total.TotalMinutes, total.Seconds, total.Milliseconds / 10);
                Assert.Contains(Player.Log, l => l.Contains("[Sharing] Share sheet: \"" + shared + "\" with a screenshot."));
            }
            finally
            {
                // The server is stopped even when an assert fails.
                server.Stop();
            }
        }

        /// <summary>
        /// Every race of California's cities finished in that place, its last race run again to the results.
        /// </summary>
        private static void FinishCalifornia(int p_position)
        {
            PlayerItemValidator.Validate();
            foreach (string id in new[] { "tutorial", "san_francisco_01", "san_francisco_02", "san_francisco_03", "sequoia_national_park_01", "sequoia_national_park_02" })
            {
                PlayerRace race = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>(id)
                    ?? new PlayerRace(GameItemContainer.Instance.GetGameItem<com.branevia.retroracers.model.item.game.race.Race>(id));
                UserProfilePersistence.Instance.AddPlayerRaceToUserProfile(race, false);
                // san_francisco_03 is set to 0, so it counts as unfinished until it is rerun
                // below.
                race.BestPosition = id == "san_francisco_03" ? 0 : p_position;
            }

            Launcher.Start("san_francisco_03");
            // The record of the loaded race gets its place only now, so crossing the line
            // completes the cup with every race placed.
            RaceRecord().BestPosition = p_position;
            CrossTheLine();
        }

        [Fact]
        public void ACarUnlockedByTheRaceIsShownInTheResultsWithTheUpgradeOfferWhoseChoiceIsInstalled()
        {
            // All six races in first place give dustdriver.
            FinishCalifornia(1);

            string results = Player.Screen();
            Assert.Equal("dustdriver", RRApplication.Instance.Game.LastCarUnlockedId);
            Assert.Contains("\"Cars unlocked\"  (IngameUI/ResultsAndRewards/CarReward/Title)", results);
            Assert.Contains("\"Dustdriver\"  (IngameUI/ResultsAndRewards/CarReward/Car)", results);
            Assert.Contains("[button] IngameUI/ResultsAndRewards/CarReward/NextButtonUpgrade", results);
            // While an upgrade offer is due, the upgrade button replaces the rewards button.
            Assert.DoesNotContain("CarReward/NextButtonRewards", results);

            Assert.True(Player.Click("IngameUI/ResultsAndRewards/CarReward/NextButtonUpgrade"));
            Assert.Contains("\"Gearbox\"  (IngameUI/ResultsAndRewards/UpgradeOffer/Upgrade2/Name)", Player.Screen());
            Assert.True(Player.Click("IngameUI/ResultsAndRewards/UpgradeOffer/Upgrade2"));
            Player.Frame();
            // Choosing the second offer installs gearbox as the only upgrade, and the rewards
            // button then returns.
            Assert.Equal("gearbox", UserProfilePersistence.Instance.UserProfile.Upgrades.Single().BaseGameItemId);
            Assert.Contains(Player.Log, l => l.StartsWith("Analytics event UpgradeUnlocked"));
            Assert.DoesNotContain("UpgradeOffer", Player.Screen());
            Assert.Contains("[button] IngameUI/ResultsAndRewards/CarReward/NextButtonRewards", Player.Screen());
        }

        [Fact]
        public void TheRewardsButtonAfterACupsLastRaceLeadsToItsCongratulationsThenToTheMapThoughNoCarIsUnlocked()
        {
            // Third place everywhere finishes the cup without a prize car, so the congratulations
            // show with no car reward.
            FinishCalifornia(3);
            Player.Register("map", () => new GameObject("WorldMap"));

            Assert.DoesNotContain("CarReward/Car)", Player.Screen());
            Assert.True(Player.Click("IngameUI/ResultsAndRewards/CarReward/NextButtonRewards"));
            Player.Run(0.5f);
            Assert.Contains("\"California cup\"  (Canvas/Congratulations/Finished/CupName)", Player.Screen());
            Assert.True(Player.Click("Canvas/Continue"));
            Player.Run(0.2f);
            Assert.Equal("map", Application.loadedLevelName);
        }

        [Fact]
        public void TheRaceCountsDownThenHoldingUpDrivesTheLapsToTheResultsAndBackToTheMap()
        {
            Player.Register("map", () => new GameObject("WorldMap"));
            Launcher.Start("san_francisco_01");
            Player.Run(2.5f);
            Assert.Contains("\"3\"  (IngameUI/HUD/Countdown)", Player.Screen());
            // The countdown shows 3 and the car starts 12th on the grid.
            Assert.Contains("\"12th\"  (IngameUI/HUD/Position)", Player.Screen());
            Player.Run(2.6f);

            Player.Hold("UpArrow");
            Player.Run(15f);
            // Three nitros before the first use; the count shown afterwards equals the uses left.
            Assert.Contains("\"3\"  (IngameUI/HUD/Nitro/Count)", Player.Screen());
            Assert.True(Player.Click("IngameUI/HUD/Nitro"));
            Player.Frame();
            Assert.True(RRApplication.Instance.Game.PlayerCar.IsNitroOn);
            Assert.Contains("\"" + RRApplication.Instance.Game.PlayerCar.PropertyManager.RemainingNitroUses + "\"  (IngameUI/HUD/Nitro/Count)", Player.Screen());
            Player.Release("UpArrow");
            Player.Frame();
            string driving = Player.Screen();
            Assert.Contains("\"1/2\"  (IngameUI/HUD/Lap)", driving);
            // After driving, the fuel gauge no longer reads 100%.
            Assert.DoesNotContain("\"100%\"", driving);
            Assert.True(RRApplication.Instance.Game.PlayerCar.CurrentTravelled > 0.3f);

            // 35 s of throttle covers the remaining laps.
            Player.Press("UpArrow", 35f);
            Player.Run(3f);
            string results = Player.Screen();
            Assert.Contains("[button] IngameUI/ResultsAndRewards/Map", results);
            int tokens = UserProfilePersistence.Instance.UserProfile.NumberOfTokens;
            Assert.True(tokens > 0);
            Assert.Contains("\"" + tokens + "\"  (IngameUI/ResultsAndRewards/Tokens)", results);
            Assert.Equal(RRApplication.Instance.Game.EndPlayerPosition, RaceRecord().BestPosition);
            Assert.True(RaceRecord().BestTime > 20);
            Assert.Contains("[DoctorAudio] Play sfx_ui_getcoin", Player.Log);
            Assert.Contains("\"" + RRApplication.Instance.Game.NumberOfCoinsCollected + "\"  (IngameUI/ResultsAndRewards/Rewards/Coins)", results);

            Player.Click("IngameUI/ResultsAndRewards/Map");
            Player.Run(0.1f);
            Assert.Equal("map", Application.loadedLevelName);
        }

        /// <summary>One of the race's props, by its name, put on the road where the player's car is.</summary>
        private static void PropAtTheCar(string p_name)
        {
            GameObject prefab = RRApplication.Instance.RaceDataManager.Data.PropData.Find(p => p.Prefab.name == p_name).Prefab;
            UnityEngine.Object.Instantiate(prefab, RRApplication.Instance.Game.PlayerCar.View.CarTransform.position, Quaternion.identity).SetActive(true);
            Player.Frame();
        }

        [Fact]
        public void TheTracksSignCostsFuelWhenHitAndItsFuelRefillsATenthOfTheTank()
        {
            Launcher.Start("san_francisco_01");
            Player.Run(6f);
            CarFuelTank tank = RRApplication.Instance.Game.PlayerCar.FuelTank;
            PropAtTheCar("Sign");
            // Hitting the sign takes the configured loss from a full tank of 100.
            Assert.Equal(100f - RRApplication.Instance.Configuration.PropCollisionFuelLoss, tank.FuelLevel, 3);

            tank.TutorialLowFuel();
            PropAtTheCar("Fuel");
            // From the tutorial's low level, the fuel prop adds a tenth of the tank to reach 30.
            Assert.Equal(30f, tank.FuelLevel, 3);
        }

        [Fact]
        public void AWorseFinishKeepsTheStoredRecordsAndScoresTheFuelLeftInTenthsRoundedUp()
        {
            Launcher.Start("game");
            Player.Run(5.2f);
            Player.Press("UpArrow", 3f);
            PlayerRace record = RaceRecord();
            // The stored record beats this finish: time 1.0 s, third place, 50 tokens.
            record.BestTime = 1.0;
            record.BestPosition = 3;
            record.TokensCollected = 50;
            GameManager game = RRApplication.Instance.Game;
            float fuel = game.PlayerCar.FuelTank.FuelLevelNormalized;

            game.PlayerCar.OnLapChange(game.TotalLaps + 1);

            Assert.True(game.HasGameFinished);
            // Fuel left is scored in tenths, rounded up: for example, 0.42 of a tank gives 5.
            Assert.Equal(Mathf.CeilToInt(fuel * 10), game.RemainingFuel);
            Assert.False(game.HasNewTimeRecord);
            Assert.False(game.HasNewScoreRecord);
            // The difference is measured against the 50 stored tokens: for example, 5 − 50 = −45.
            Assert.Equal(game.RemainingFuel - 50, game.PointsDiff);
            Assert.Equal(1.0, record.BestTime);
            Assert.Equal(3, record.BestPosition);
            Assert.Equal(50, record.TokensCollected);
            Assert.Equal(0, record.FuelRemaining);
        }

        [Fact]
        public void RunningOutOfFuelStopsTheCarAndFailsTheRaceWithoutResults()
        {
            Launcher.Start("game");
            Player.Run(5.2f);
            // A depletion rate of 20 empties the tank within 6 s. OUT OF FUEL appears only after
            // the car has come to a stop.
            RRApplication.Instance.Configuration.FuelDepletionRate = 20f;

            Player.Press("UpArrow", 6f);
            Assert.Contains("\"0%\"  (IngameUI/HUD/Fuel)", Player.Screen());
            Assert.DoesNotContain("OUT OF FUEL", Player.Screen());
            Player.Run(14f);

            Assert.Contains("\"OUT OF FUEL\"  (IngameUI/HUD/OutOfFuel/Text)", Player.Screen());
            Assert.DoesNotContain("ResultsAndRewards", Player.Screen());
            Assert.Contains(Player.Log, l => l.StartsWith("Analytics event RaceFailed"));
            Assert.Equal(0, RaceRecord().BestPosition);
            Assert.True(Player.Click("IngameUI/HUD/OutOfFuel/Map"));
        }

        [Fact]
        public void ThePauseKeyPausesTheRaceWhoseMenuResumesTogglesSoundAndQuitsAfterConfirming()
        {
            Player.Register("map", () => new GameObject("WorldMap"));
            Launcher.Start("game");
            Player.Run(5.2f);
            Player.Press("UpArrow", 2f);

            Player.Press("Pause");
            float travelled = RRApplication.Instance.Game.PlayerCar.CurrentTravelled;
            Player.Run(2f);
            Assert.Contains("\"PAUSED\"  (IngameUI/Pause/Title)", Player.Screen());
            // Distance does not grow while paused.
            Assert.Equal(travelled, RRApplication.Instance.Game.PlayerCar.CurrentTravelled);

            Player.Click("IngameUI/Pause/Music");
            Player.Click("IngameUI/Pause/Resume");
            Player.Run(1f);
            Assert.DoesNotContain("PAUSED", Player.Screen());
            Assert.True(RRApplication.Instance.Game.PlayerCar.CurrentTravelled > travelled);
            // The music toggle is saved to the device copy.
            Assert.False(LitJson.JsonMapper.ToObject<UserProfile>(PlayerPrefs.GetString("user_profile")).MusicOn);

            Player.Press("Pause");
            Player.Click("IngameUI/Pause/Quit");
            Assert.Contains("\"QUIT\"  (IngameUI/Confirmation/Title)", Player.Screen());
            Player.Click("IngameUI/Confirmation/No");
            Assert.DoesNotContain("QUIT", Player.Screen());
            Player.Click("IngameUI/Pause/Quit");
            Player.Click("IngameUI/Confirmation/Yes");
            Player.Frame();
            Assert.Equal("map", Application.loadedLevelName);
            // Quitting from the pause menu puts timeScale back to 1.
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void RetryFromThePauseMenuStartsTheSameRaceAgainFromTheGrid()
        {
            Launcher.Start("game");
            Player.Run(5.2f);
            string race = StaticData.Race.ItemId;
            // Launching "game" runs the tutorial race.
            Assert.Equal("tutorial", race);
            Player.Press("UpArrow", 3f);
            Player.Press("Pause");
            Player.Click("IngameUI/Pause/Retry");
            Assert.Contains("\"RETRY\"  (IngameUI/Confirmation/Title)", Player.Screen());
            Player.Click("IngameUI/Confirmation/Yes");
            Player.Frame();

            Assert.Equal(race, Application.loadedLevelName);
            Assert.Equal(race, StaticData.Race.ItemId);
            Assert.False(TimeManager.IsPaused);
            Player.Run(2.5f);
            Assert.Contains("\"3\"  (IngameUI/HUD/Countdown)", Player.Screen());
            Assert.Contains("\"100%\"  (IngameUI/HUD/Fuel)", Player.Screen());
        }

        [Fact]
        public void SuspendingTheAppPausesTheRaceOnceItIsSetUp()
        {
            Launcher.Start("game");
            Player.Frame();
            // One frame in, an app pause does not pause the race yet.
            Player.Pause(true);
            Player.Frame();
            Assert.DoesNotContain("PAUSED", Player.Screen());

            Player.Run(1f);
            // After a second, the "suspend" command pauses it. The reset stops the pause from
            // carrying over to other tests.
            Program.Run(new StringReader("suspend\n"), TextWriter.Null);
            Assert.Contains("\"PAUSED\"  (IngameUI/Pause/Title)", Player.Screen());
            Assert.True(TimeManager.IsPaused);
            TimeManager.Reset();
        }

        [Fact]
        public void ACarMadeWithCarDataKeepsThatDataAsItsBase()
        {
            Launcher.Start("game");
            Player.Frame();
            // Built with a null view, the car keeps the 150 km/h CarData as its base.
            Assert.Equal(150f, new BaseCar(null, new CarData { MaxSpeedKPH = 150f }).PropertyManager.BaseCarData.MaxSpeedKPH);
        }

        [Fact]
        public void OnATrackOfSeveralRoadsTheRoadInViewAtTheStartIsFoundBeforeAnyChange()
        {
            RaceData data = ScriptableObject.CreateInstance<RaceData>();
            data.PropData.Add(new PropData { SplinePercentage = 0.7f });
            data.TextureInfos.Add(new SplineTextureInfo { SplinePosition = 0f, TrackInfo = new TrackInfo { NumberOfLanes = 3 } });
            data.TextureInfos.Add(new SplineTextureInfo { SplinePosition = 0.5f, TrackInfo = new TrackInfo { NumberOfLanes = 2 } });
            RaceDataManager manager = new GameObject("Race").AddComponent<RaceDataManager>();
            manager.Data = data;
            // Right after the move from 0.1 to 0.2, 0.15 resolves to the 3-lane road that starts
            // at 0, not the 2-lane one at 0.5.
            manager.HandleTrackPositionChange(0.1f, 0.2f);
            Assert.Equal(3, manager.GetTextureInfoForPercentage(0.15f)?.TrackInfo.NumberOfLanes);
        }

        [Fact]
        public void AClosedSplineLosesOnlyItsRepeatedLastPoint()
        {
            Transform track = new GameObject("Track").transform;
            // Four nodes whose last point repeats the first make a closed spline. Only that repeat
            // is removed, and the other three keep their order.
            foreach (Vector3 position in new[] { Vector3.zero, new Vector3(0f, 0f, 10f), new Vector3(5f, 0f, 10f), Vector3.zero })
            {
                Transform node = new GameObject("Node" + track.childCount).transform;
                node.parent = track;
                node.position = position;
            }
            new GameObject("Splines").AddComponent<SplineManager>().SetSceneSpline(track);
            Assert.Equal(new[] { "Node0", "Node1", "Node2" }, Enumerable.Range(0, track.childCount).Select(i => track.GetChild(i).name));
        }
    }
}
