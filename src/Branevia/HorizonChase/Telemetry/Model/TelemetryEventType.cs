namespace Branevia.HorizonChase.Telemetry.Model
{
	/// <summary>
	/// The kinds of telemetry event; each name is sent as the analytics event name.
	/// </summary>
	public enum TelemetryEventType {
		SessionStarted,
		SessionEnded,
		FirstRaceCompleted,
		RaceCompleted,
		RaceFailed,
		CupCompleted,
		CupUnlocked,
		CarUnlocked,
		UpgradeUnlocked,
		GameCompleted
	}
}
