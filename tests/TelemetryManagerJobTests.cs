/*
 * Tests session and unlock analytics by launching scenes and reading the "Analytics event " lines
 * from the player log. Some tests first seed the profile's telemetry data with start and stop
 * times relative to the current UTC time. The next launch or unpause then decides from the gap
 * since the stop whether to end the old session and start a new one. Relaunch keeps profile state
 * between launches, so a later launch can report an earlier session.
 */
using System;
using System.Linq;
using Host;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The session and unlock analytics of the telemetry manager.</summary>
    public class TelemetryManagerJobTests : GameTest
    {
        /// <summary>
        /// Re-reads the log on every access and strips the prefix. The result lists all events so
        /// far, in log order.
        /// </summary>
        private static string[] Events
        {
            get { return Player.Log.Where(l => l.StartsWith("Analytics event ")).Select(l => l.Substring("Analytics event ".Length)).ToArray(); }
        }

        /// <summary>
        /// Marks a session as running that started p_started minutes ago and stopped p_stopped
        /// minutes ago. The gap since the stop is p_stopped minutes, and the played time is the
        /// difference. For example, (60, 20) gives a 20-minute gap and 40 minutes played, which is
        /// 2400 seconds.
        /// </summary>
        private static void StoppedMinutesAgo(int p_started, int p_stopped)
        {
            ProfileTelemetryData data = UserProfilePersistence.Instance.UserProfile.TelemetryData;
            data.SessionRunning = true;
            data.SessionStartedTicks = DateTime.UtcNow.AddMinutes(-p_started).Ticks;
            data.SessionStoppedTicks = DateTime.UtcNow.AddMinutes(-p_stopped).Ticks;
            // A count of 3 lets a test tell whether it was kept (3) or reset (0).
            data.SessionRaceCount = 3;
        }

        [Fact]
        public void ASessionStartsOnLaunchAndUnlocksCarryTheCurrentRaceAndCar()
        {
            Launcher.Start("title");
            Player.Frame();
            // No race is current yet, so the event's RaceId is "Invalid".
            TelemetryManager.DispatchCarUnlocked("bliss");
            // Unlocks read CurrentRaceId when they are dispatched, so the next event carries this
            // value.
            TelemetryManager.Instance.CurrentRaceId = "san_francisco_02";
            TelemetryManager.DispatchUpgradeUnlocked("nitro");

            Assert.Equal(new[]
            {
                "SessionStarted {}",
                "CarUnlocked {\"CarId\":\"bliss\",\"RaceId\":\"Invalid\",\"GameRaceCount\":0}",
                "UpgradeUnlocked {\"UpgradeId\":\"nitro\",\"RaceId\":\"san_francisco_02\",\"GameRaceCount\":0}",
            }, Events);
            Assert.True(UserProfilePersistence.Instance.GetSessionRunning());
        }

        [Fact]
        public void ASessionIsEndedAndRestartedAfterMoreThanFifteenMinutesAway()
        {
            StoppedMinutesAgo(60, 20);
            Launcher.Start("title");
            Player.Frame();

            // The gap of 20 minutes is more than fifteen, so the old session ends first. Its
            // length is 60 − 20 = 40 minutes, which is 2400 seconds.
            Assert.Equal(new[] { "SessionEnded {\"SessionGameplayTime\":2400,\"SessionRaceCount\":3}", "SessionStarted {}" }, Events);
            Assert.Equal(0, UserProfilePersistence.Instance.GetSessionRaceCount());
        }

        [Fact]
        public void AShortPauseKeepsTheSessionGoing()
        {
            Launcher.Start("title");
            Player.Frame();
            Player.Pause(true);
            // Seeding while paused means the resume sees a 10-minute gap. That is under fifteen
            // minutes, so there is no end event and the count stays 3.
            StoppedMinutesAgo(30, 10);
            Player.Pause(false);

            Assert.Equal(new[] { "SessionStarted {}" }, Events);
            Assert.Equal(3, UserProfilePersistence.Instance.GetSessionRaceCount());
        }

        [Fact]
        public void TheLengthOfASessionEndedByQuittingIsReportedAtALaterLaunch()
        {
            Launcher.Start("title");
            Player.Frame();
            // Moves the session start to five minutes ago, so the session's length is about five
            // minutes.
            UserProfilePersistence.Instance.SetSessionStarted(DateTime.UtcNow.AddMinutes(-5).Ticks);
            Relaunch();
            ProfileTelemetryData data = UserProfilePersistence.Instance.UserProfile.TelemetryData;
            // Shifting both stamps back by the same 20 minutes pushes the gap past fifteen minutes
            // but keeps their difference. That is why 300 seconds is reported.
            data.SessionStartedTicks -= TimeSpan.FromMinutes(20).Ticks;
            data.SessionStoppedTicks -= TimeSpan.FromMinutes(20).Ticks;
            Launcher.Start("title");
            Player.Frame();

            // The end event comes before the new SessionStarted, so it is the first event.
            Assert.Equal("SessionEnded {\"SessionGameplayTime\":300,\"SessionRaceCount\":0}", Events.First());
        }

        [Fact]
        public void TheFirstRaceFinishedIsReportedAsTheFirstAndLaterOnesAsCompleted()
        {
            foreach (string expected in new[] { "FirstRaceCompleted", "RaceCompleted" })
            {
                // Relaunch keeps the profile between passes. The race finished in the first pass
                // makes the second one an ordinary RaceCompleted.
                Relaunch();
                Launcher.Start("game");
                Player.Run(5.2f);
                GameManager game = RRApplication.Instance.Game;
                // A lap number past TotalLaps finishes the race.
                game.PlayerCar.OnLapChange(game.TotalLaps + 1);
                // "RaceCompleted {" matches both event names. Single fails if both, or neither,
                // were logged in one run.
                Assert.Equal(expected, Events.Single(e => e.Contains("RaceCompleted {")).Split(' ')[0]);
            }
        }
    }
}
