/*
 * Reports a failed race with its race and car ids, play and upgrade counts, game totals and
 * whether the player forfeited. Unlike the completed-race events, it carries no position, time,
 * coin ratio or fuel. The builder supplies the values, and GetEventData sends seven keys.
 */
using System.Collections.Generic;

namespace Branevia.HorizonChase.Telemetry.Model
{
	public class RaceFailedEvent : TelemetryEvent {

		public string RaceId { get; private set; }
		public string CarId { get; private set; }
		public int RaceTimesPlayed { get; private set; }
		public int RaceUpgradesUsed { get; private set; }
		public int GameTotalCoins { get; private set; }
		public int GameRaceCount { get; private set; }
		public bool RaceForfeit { get; private set; }
		
		private RaceFailedEvent(RaceFailedEventBuilder p_builder)
			: base(TelemetryEventType.RaceFailed) {
			RaceId = p_builder.RaceId;
			CarId = p_builder.CarId;
			RaceTimesPlayed = p_builder.RaceTimesPlayed;
			RaceUpgradesUsed = p_builder.RaceUpgradesUsed;
			GameTotalCoins = p_builder.GameTotalCoins;
			GameRaceCount = p_builder.GameRaceCount;
			RaceForfeit = p_builder.RaceForfeit;
		}
		
		public override Dictionary<string, object> GetEventData() {
			Dictionary<string, object> l_eventData = base.GetEventData();
			l_eventData.Add("RaceId", RaceId);
			l_eventData.Add("CarId", CarId);
			l_eventData.Add("RaceTimesPlayed", RaceTimesPlayed);
			l_eventData.Add("RaceUpgradesUsed", RaceUpgradesUsed);
			l_eventData.Add("GameTotalCoins", GameTotalCoins);
			l_eventData.Add("GameRaceCount", GameRaceCount);
			// RaceForfeit is added as a boolean value, not as a string, unlike the completion
			// types in the cup and game events.
			l_eventData.Add("RaceForfeit", RaceForfeit);
			return l_eventData;
		}
		
		public class RaceFailedEventBuilder {
			public string RaceId;
			public string CarId;
			public int RaceTimesPlayed;
			public int RaceUpgradesUsed;
			public int GameTotalCoins;
			public int GameRaceCount;
			public bool RaceForfeit;
			
			/// <summary>
			/// RaceForfeit defaults to false, so a failure counts as not forfeited unless the
			/// caller sets it.
			/// </summary>
			public RaceFailedEventBuilder() {
				RaceId = "Invalid";
				CarId = "Invalid";
				RaceTimesPlayed = 0;
				RaceUpgradesUsed = 0;
				GameTotalCoins = 0;
				GameRaceCount = 0;
				RaceForfeit = false;
			}
			
			public RaceFailedEvent Build() {
				return new RaceFailedEvent(this);
			}
		}
	}
}
