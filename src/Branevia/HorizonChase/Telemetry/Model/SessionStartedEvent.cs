/*
 * Carries only the SessionStarted type and inherits the empty base data, so it is sent with no
 * parameters.
 */
namespace Branevia.HorizonChase.Telemetry.Model {
	public class SessionStartedEvent : TelemetryEvent {
		private SessionStartedEvent(SessionStartedEventBuilder p_builder)
			: base(TelemetryEventType.SessionStarted) {
		}

		public class SessionStartedEventBuilder {
			public SessionStartedEventBuilder() {
			}

			public SessionStartedEvent Build() {
				return new SessionStartedEvent(this);
			}
		}
	}
}
