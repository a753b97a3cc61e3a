namespace Branevia.HorizonChase.Telemetry.Helper
{
	/// <summary>
	/// The results of a finished race that its telemetry event reports.
	/// </summary>
	public class RaceResultsData {
		public int PlayerPosition;
		public float CollectedCoinsRatio;
		public float RemainingFuelRatio;
		public float RaceTime;
		public int RaceTimesPlayed;
		public int UpgradesUsed;
	}
}
