/*
 * Reports the end of a session with its gameplay time and race count. Both are integers copied
 * from the builder, which defaults them to 0, and they are sent under keys of the same names.
 */
using System.Collections.Generic;

namespace Branevia.HorizonChase.Telemetry.Model {
	public class SessionEndedEvent : TelemetryEvent {

		public int SessionGameplayTime { get; private set; }
		public int SessionRaceCount { get; private set; }

		private SessionEndedEvent(SessionEndedEventBuilder p_builder)
			: base(TelemetryEventType.SessionEnded) {
			SessionGameplayTime = p_builder.SessionGameplayTime;
			SessionRaceCount = p_builder.SessionRaceCount;
		}

		public override Dictionary<string, object> GetEventData() {
			Dictionary<string, object> l_eventData = base.GetEventData();
			l_eventData.Add("SessionGameplayTime", SessionGameplayTime);
			l_eventData.Add("SessionRaceCount", SessionRaceCount);
			return l_eventData;
		}

		public class SessionEndedEventBuilder {
			public int SessionGameplayTime;
			public int SessionRaceCount;

			public SessionEndedEventBuilder() {
				SessionGameplayTime = 0;
				SessionRaceCount = 0;
			}

			public SessionEndedEvent Build() {
				return new SessionEndedEvent(this);
			}
		}
	}
}
