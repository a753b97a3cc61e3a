/*
 * Reports an upgrade unlock, with the race it was unlocked in and the running race count. The
 * builder defaults the ids to "Invalid" and the count to 0. The private constructor copies them,
 * and GetEventData adds them as UpgradeId, RaceId and GameRaceCount.
 */
using System.Collections.Generic;

namespace Branevia.HorizonChase.Telemetry.Model {
	public class UpgradeUnlockedEvent : TelemetryEvent {

		public string UpgradeId { get; private set; }
		public string RaceId { get; private set; }
		public int GameRaceCount { get; private set; }

		private UpgradeUnlockedEvent(UpgradeUnlockedEventBuilder p_builder)
			: base(TelemetryEventType.UpgradeUnlocked) {
			UpgradeId = p_builder.UpgradeId;
			RaceId = p_builder.RaceId;
			GameRaceCount = p_builder.GameRaceCount;
		}

		public override Dictionary<string, object> GetEventData() {
			Dictionary<string, object> l_eventData = base.GetEventData();
			l_eventData.Add("UpgradeId", UpgradeId);
			l_eventData.Add("RaceId", RaceId);
			l_eventData.Add("GameRaceCount", GameRaceCount);
			return l_eventData;
		}

		public class UpgradeUnlockedEventBuilder {
			public string UpgradeId;
			public string RaceId;
			public int GameRaceCount;

			public UpgradeUnlockedEventBuilder() {
				UpgradeId = "Invalid";
				RaceId = "Invalid";
				GameRaceCount = 0;
			}

			public UpgradeUnlockedEvent Build() {
				return new UpgradeUnlockedEvent(this);
			}
		}
	}
}
