using System;
using UnityEngine.Networking;

namespace Branevia.hcapi.services.util
{
	/// <summary>
	/// Sends one web request and tells its listeners when it is done.
	/// </summary>
	public interface IWebRequestHelper
	{
		event Action<IWebRequestHelper> OnRequestComplete;

		void StartRequest(string p_url, byte[] p_data, string headerName, string headerValue);

		/// <summary>
		/// The request in flight or done; null before a start call.
		/// </summary>
		UnityWebRequestAsyncOperation GetRequest();
	}
}
