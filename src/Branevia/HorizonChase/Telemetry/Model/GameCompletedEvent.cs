/*
 * Summarizes a completed game: total coins, race count, completion type and total time. Values are
 * filled on a builder, and the private constructor copies them into read-only properties.
 * GetEventData extends the base dictionary with four keys.
 */
using System.Collections.Generic;

using Branevia.HorizonChase.Telemetry.Helper;

namespace Branevia.HorizonChase.Telemetry.Model {
	public class GameCompletedEvent : TelemetryEvent {

		public int GameTotalCoins { get; private set; }
		public int GameRaceCount { get; private set; }
		public TelemetryCompletionType CompletionType { get; private set; }
		public int GameTotalTime { get; private set; }

		private GameCompletedEvent(GameCompletedEventBuilder p_builder)
			: base(TelemetryEventType.GameCompleted) {
			GameTotalCoins = p_builder.GameTotalCoins;
			GameRaceCount = p_builder.GameRaceCount;
			CompletionType = p_builder.CompletionType;
			GameTotalTime = p_builder.GameTotalTime;
		}

		public override Dictionary<string, object> GetEventData() {
			Dictionary<string, object> l_eventData = base.GetEventData();
			l_eventData.Add("GameTotalCoins", GameTotalCoins);
			l_eventData.Add("GameRaceCount", GameRaceCount);
			// Like the cup event, the completion type goes out as its enum name string, so
			// CompletedPro is sent as "CompletedPro".
			l_eventData.Add("CompletionType", CompletionType.ToString());
			l_eventData.Add("GameTotalTime", GameTotalTime);
			return l_eventData;
		}

		public class GameCompletedEventBuilder {
			public int GameTotalCoins;
			public int GameRaceCount;
			public TelemetryCompletionType CompletionType;
			public int GameTotalTime;

			public GameCompletedEventBuilder() {
				GameTotalCoins = 0;
				GameRaceCount = 0;
				CompletionType = TelemetryCompletionType.Invalid;
				GameTotalTime = 0;
			}

			public GameCompletedEvent Build() {
				return new GameCompletedEvent(this);
			}
		}
	}
}
