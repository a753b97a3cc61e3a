/*
 * Launches the title scene with the "TelemetryTests" argument, runs it for twelve seconds and
 * checks every analytics event it submitted, in order and with its exact JSON payload. Events are
 * taken from the log as the lines that directly follow a line starting with "Submiting ". The run
 * must also end its log with the completion message.
 */
using System.Linq;
using Host;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class TelemetryJobTests : GameTest
    {
        [Fact]
        public void ScriptedRunSendsTheTenEventsInOrderWithTheirData()
        {
            Launcher.Start("title", "TelemetryTests");
            // Twelve seconds of simulated time must be enough for all ten events and the final
            // message to appear.
            Player.Run(12f);

            string[] events = Player.Log.Where((l, i) => i > 0 && Player.Log[i - 1].StartsWith("Submiting ")).Select(l => l.Substring("Analytics event ".Length)).ToArray();
            // Arrays are compared element by element, so a missing, extra or reordered event
            // fails. Payloads are compared as text, so key order and number format matter.
            Assert.Equal(new[]
            {
                "SessionStarted {}",
                "FirstRaceCompleted {\"RaceId\":\"san_francisco_01\",\"PlayerPosition\":1,\"RaceTime\":60,\"RaceCoinsRatio\":1,\"RaceRemainingFuel\":1,\"CarId\":\"bliss\",\"RaceTimesPlayed\":1,\"RaceUpgradesUsed\":255,\"GameTotalCoins\":30000,\"GameRaceCount\":100}",
                "RaceCompleted {\"RaceId\":\"san_francisco_01\",\"PlayerPosition\":1,\"RaceTime\":60,\"RaceCoinsRatio\":1,\"RaceRemainingFuel\":1,\"CarId\":\"bliss\",\"RaceTimesPlayed\":1,\"RaceUpgradesUsed\":255,\"GameTotalCoins\":30000,\"GameRaceCount\":100}",
                "RaceFailed {\"RaceId\":\"san_francisco_01\",\"CarId\":\"bliss\",\"RaceTimesPlayed\":1,\"RaceUpgradesUsed\":255,\"GameTotalCoins\":30000,\"GameRaceCount\":100,\"RaceForfeit\":false}",
                "CupCompleted {\"CupId\":\"san_francisco\",\"CupRaceCount\":10,\"CompletionType\":\"Completed\",\"CupTotalTime\":120000}",
                "CarUnlocked {\"CarId\":\"bliss\",\"RaceId\":\"san_francisco_01\",\"GameRaceCount\":1000}",
                "UpgradeUnlocked {\"UpgradeId\":\"suspension\",\"RaceId\":\"san_francisco_01\",\"GameRaceCount\":12}",
                "CupUnlocked {\"CupId\":\"san_francisco\",\"RaceId\":\"san_francisco_01\",\"GameRaceCount\":10}",
                "GameCompleted {\"GameTotalCoins\":3000,\"GameRaceCount\":71,\"CompletionType\":\"CompletedPro\",\"GameTotalTime\":9999999}",
                "SessionEnded {\"SessionGameplayTime\":300000,\"SessionRaceCount\":40}",
            }, events);
            // Last throws if the log is empty.
            Assert.Equal("Telemetry testing is done.", Player.Log.Last());
        }
    }
}
