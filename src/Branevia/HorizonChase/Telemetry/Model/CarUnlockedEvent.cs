/*
 * Records a car unlock, with the race it happened in and the running race count, as a read-only
 * event. Values are set on a mutable builder, and the constructor is private, so events come only
 * from Build. Builder fields left unset are sent as "Invalid" or 0 under the keys CarId, RaceId
 * and GameRaceCount.
 */
using System.Collections.Generic;

namespace Branevia.HorizonChase.Telemetry.Model {
	public class CarUnlockedEvent : TelemetryEvent {

		public string CarId { get; private set; }
		public string RaceId { get; private set; }
		public int GameRaceCount { get; private set; }

		private CarUnlockedEvent(CarUnlockedEventBuilder p_builder)
			: base(TelemetryEventType.CarUnlocked) {
			CarId = p_builder.CarId;
			RaceId = p_builder.RaceId;
			GameRaceCount = p_builder.GameRaceCount;
		}

		public override Dictionary<string, object> GetEventData() {
			Dictionary<string, object> l_eventData = base.GetEventData();
			l_eventData.Add("CarId", CarId);
			l_eventData.Add("RaceId", RaceId);
			l_eventData.Add("GameRaceCount", GameRaceCount);
			return l_eventData;
		}

		public class CarUnlockedEventBuilder {
			public string CarId;
			public string RaceId;
			public int GameRaceCount;

			public CarUnlockedEventBuilder() {
				CarId = "Invalid";
				RaceId = "Invalid";
				GameRaceCount = 0;
			}

			public CarUnlockedEvent Build() {
				return new CarUnlockedEvent(this);
			}
		}
	}
}
