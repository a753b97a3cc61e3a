namespace Branevia.hcapi.model.request.leaderboard
{
	/// <summary>
	/// A race time sent to the leaderboard; the field names are the JSON keys the server reads.
	/// </summary>
	public class SetScoreRequest
	{
		public string fbid;
		public string token;
		public string track;
		public string platform;
		public string car;

		/// <summary>
		/// Race time in milliseconds.
		/// </summary>
		public long time;
	}
}
