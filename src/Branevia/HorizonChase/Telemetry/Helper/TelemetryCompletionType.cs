namespace Branevia.HorizonChase.Telemetry.Helper
{
	/// <summary>
	/// How a cup or the game was completed; Invalid marks an outcome that was never set.
	/// </summary>
	public enum TelemetryCompletionType {
		Invalid,
		Completed,
		CompletedPro
	}
}
