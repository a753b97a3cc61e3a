namespace Branevia.hcapi.model.response
{
	/// <summary>
	/// What a web service call answered.
	/// </summary>
	public class ReturnWS
	{
		/// <summary>
		/// True when the server was reached and accepted the call.
		/// </summary>
		public bool success;

		/// <summary>
		/// HTTP status code; 0 when the server could not be reached.
		/// </summary>
		public long code;

		/// <summary>
		/// The server's message, its raw answer when that is not JSON, or the failure.
		/// </summary>
		public string message;
	}
}
