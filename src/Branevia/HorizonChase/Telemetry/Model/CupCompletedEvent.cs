/*
 * Describes a finished cup: its id, the number of races, how it was completed and its total time.
 * Values are collected on a mutable builder and copied once into read-only properties by the
 * private constructor. Unset fields default to "Invalid", 0 or TelemetryCompletionType.Invalid.
 */
using System.Collections.Generic;

using Branevia.HorizonChase.Telemetry.Helper;

namespace Branevia.HorizonChase.Telemetry.Model
{
	public class CupCompletedEvent : TelemetryEvent {

		public string CupId { get; private set; }
		public int CupRaceCount { get; private set; }
		public TelemetryCompletionType CompletionType { get; private set; }
		public int CupTotalTime { get; private set; }

		private CupCompletedEvent(CupCompletedEventBuilder p_builder)
			: base(TelemetryEventType.CupCompleted) {
			CupId = p_builder.CupId;
			CupRaceCount = p_builder.CupRaceCount;
			CompletionType = p_builder.CompletionType;
			CupTotalTime = p_builder.CupTotalTime;
		}

		public override Dictionary<string, object> GetEventData() {
			Dictionary<string, object> l_eventData = base.GetEventData();
			l_eventData.Add("CupId", CupId);
			l_eventData.Add("CupRaceCount", CupRaceCount);
			// The completion type is sent as its enum name rather than a number, so Completed
			// becomes the string "Completed".
			l_eventData.Add("CompletionType", CompletionType.ToString());
			l_eventData.Add("CupTotalTime", CupTotalTime);
			return l_eventData;
		}

		public class CupCompletedEventBuilder {
			public string CupId;
			public int CupRaceCount;
			public TelemetryCompletionType CompletionType;
			public int CupTotalTime;

			public CupCompletedEventBuilder() {
				CupId = "Invalid";
				CupRaceCount = 0;
				CompletionType = TelemetryCompletionType.Invalid;
				CupTotalTime = 0;
			}

			/// <summary>
			/// Build copies the builder's current values, so the builder can be changed and reused
			/// for another event.
			/// </summary>
			public CupCompletedEvent Build() {
				return new CupCompletedEvent(this);
			}
		}
	}
}
