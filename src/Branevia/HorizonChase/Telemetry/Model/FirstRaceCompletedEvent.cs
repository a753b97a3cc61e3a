/*
 * Captures a first completed race: the player's position, time, coin ratio and remaining fuel,
 * plus the car, the play and upgrade counts, and game-wide totals. Values are gathered on a
 * mutable builder and copied once into read-only properties when Build runs. The event carries the
 * same fields and keys as RaceCompletedEvent; only the event type, and so the event name, differs.
 */
using System.Collections.Generic;

namespace Branevia.HorizonChase.Telemetry.Model {
	public class FirstRaceCompletedEvent : TelemetryEvent {

		public string RaceId { get; private set; }
		public int PlayerPosition { get; private set; }
		public float RaceTime { get; private set; }
		public float RaceCoinsRatio { get; private set; }
		public float RaceRemainingFuel { get; private set; }
		public string CarId { get; private set; }
		public int RaceTimesPlayed { get; private set; }
		public int RaceUpgradesUsed { get; private set; }
		public int GameTotalCoins { get; private set; }
		public int GameRaceCount { get; private set; }

		private FirstRaceCompletedEvent(FirstRaceCompletedEventBuilder p_builder)
			: base(TelemetryEventType.FirstRaceCompleted) {
			RaceId = p_builder.RaceId;
			PlayerPosition = p_builder.PlayerPosition;
			RaceTime = p_builder.RaceTime;
			RaceCoinsRatio = p_builder.RaceCoinsRatio;
			RaceRemainingFuel = p_builder.RaceRemainingFuel;
			CarId = p_builder.CarId;
			RaceTimesPlayed = p_builder.RaceTimesPlayed;
			RaceUpgradesUsed = p_builder.RaceUpgradesUsed;
			GameTotalCoins = p_builder.GameTotalCoins;
			GameRaceCount = p_builder.GameRaceCount;
		}

		/// <summary>
		/// Adds ten keys named after the properties. Adding to the fresh base dictionary cannot hit
		/// a duplicate key, because the base starts it empty.
		/// </summary>
		public override Dictionary<string, object> GetEventData() {
			Dictionary<string, object> l_eventData = base.GetEventData();
			l_eventData.Add("RaceId", RaceId);
			l_eventData.Add("PlayerPosition", PlayerPosition);
			l_eventData.Add("RaceTime", RaceTime);
			l_eventData.Add("RaceCoinsRatio", RaceCoinsRatio);
			l_eventData.Add("RaceRemainingFuel", RaceRemainingFuel);
			l_eventData.Add("CarId", CarId);
			l_eventData.Add("RaceTimesPlayed", RaceTimesPlayed);
			l_eventData.Add("RaceUpgradesUsed", RaceUpgradesUsed);
			l_eventData.Add("GameTotalCoins", GameTotalCoins);
			l_eventData.Add("GameRaceCount", GameRaceCount);
			return l_eventData;
		}

		public class FirstRaceCompletedEventBuilder {
			public string RaceId;
			public int PlayerPosition;
			public float RaceTime;
			public float RaceCoinsRatio;
			public float RaceRemainingFuel;
			public string CarId;
			public int RaceTimesPlayed;
			public int RaceUpgradesUsed;
			public int GameTotalCoins;
			public int GameRaceCount;

			/// <summary>
			/// Unset text fields are marked "Invalid" and numbers stay at zero, so a missing value
			/// shows up in the data instead of stopping Build.
			/// </summary>
			public FirstRaceCompletedEventBuilder() {
				RaceId = "Invalid";
				PlayerPosition = 0;
				RaceTime = 0.0f;
				RaceCoinsRatio = 0.0f;
				RaceRemainingFuel = 0.0f;
				CarId = "Invalid";
				RaceTimesPlayed = 0;
				RaceUpgradesUsed = 0;
				GameTotalCoins = 0;
				GameRaceCount = 0;
			}

			public FirstRaceCompletedEvent Build() {
				return new FirstRaceCompletedEvent(this);
			}
		}
	}
}
