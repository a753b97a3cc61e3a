/*
 * Sends each event to Unity Analytics as a custom event, using the event name and data dictionary,
 * and reports success only for AnalyticsResult.Ok.
 */
using UnityEngine;
using UnityEngine.Analytics;
using Branevia.HorizonChase.Telemetry.Model;

namespace Branevia.HorizonChase.Telemetry.Provider {
	public class UnityAnalyticsTelemetryProvider : ITelemetryProvider {

		public UnityAnalyticsTelemetryProvider() {
		}
		
		public bool Initialize() {
			return true;
		}
		
		public bool SubmitEvent(TelemetryEvent p_evt) {
			AnalyticsResult l_result = Analytics.CustomEvent(p_evt.GetEventName(), p_evt.GetEventData());
			return l_result == AnalyticsResult.Ok;
		}
		
		public void Shutdown() {
		}
	}
}
