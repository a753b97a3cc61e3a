/*
 * Reports a cup unlock together with the race it was unlocked in and the running race count.
 * Events are made only through the nested builder. GetEventData appends three keys to the empty
 * base dictionary, and the provider passes that dictionary as custom event parameters.
 */
using System.Collections.Generic;

namespace Branevia.HorizonChase.Telemetry.Model
{
	public class CupUnlockedEvent : TelemetryEvent {
		
		public string CupId { get; private set; }
		public string RaceId { get; private set; }
		public int GameRaceCount { get; private set; }
		
		private CupUnlockedEvent(CupUnlockedEventBuilder p_builder)
			: base(TelemetryEventType.CupUnlocked) {
			CupId = p_builder.CupId;
			RaceId = p_builder.RaceId;
			GameRaceCount = p_builder.GameRaceCount;
		}
		
		public override Dictionary<string, object> GetEventData() {
			Dictionary<string, object> l_eventData = base.GetEventData();
			l_eventData.Add("CupId", CupId);
			l_eventData.Add("RaceId", RaceId);
			l_eventData.Add("GameRaceCount", GameRaceCount);
			return l_eventData;
		}
		
		public class CupUnlockedEventBuilder {
			public string CupId;
			public string RaceId;
			public int GameRaceCount;
			
			public CupUnlockedEventBuilder() {
				CupId = "Invalid";
				RaceId = "Invalid";
				GameRaceCount = 0;
			}
			
			public CupUnlockedEvent Build() {
				return new CupUnlockedEvent(this);
			}
		}
	}
}
