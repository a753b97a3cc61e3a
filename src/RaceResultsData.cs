/// <summary>
/// The results of a finished race that its telemetry event reports. Global, as both its callers
/// (TelemetryManager and GameManager) see it without a using.
/// </summary>
public class RaceResultsData {
	public int PlayerPosition;
	public float CollectedCoinsRatio;
	public float RemainingFuelRatio;
	public float RaceTime;
	public int RaceTimesPlayed;
	public int UpgradesUsed;
}
