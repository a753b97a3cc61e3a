/*
 * Base event: the name is the enum name of the given type, and GetEventData returns a new empty
 * dictionary for subclasses to fill.
 */
using System.Collections.Generic;

namespace Branevia.HorizonChase.Telemetry.Model
{
	public class TelemetryEvent {
		
		private TelemetryEventType m_eventType;
		
		public TelemetryEvent(TelemetryEventType p_evtType) {
			m_eventType = p_evtType;
		}
		
		public virtual Dictionary<string, object> GetEventData() {
			Dictionary<string, object> emptyDictionary = new Dictionary<string, object>();
			return emptyDictionary;
		}
		
		public string GetEventName() {
			return m_eventType.ToString();
		}
	}
}
