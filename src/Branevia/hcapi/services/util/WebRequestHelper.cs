using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Branevia.hcapi.services.util
{
	/// <summary>
	/// WebRequest helper component
	/// </summary>
	public class WebRequestHelper : MonoBehaviour, IWebRequestHelper
	{
		#region Events

		public event Action<IWebRequestHelper> OnRequestComplete;
		public event Action<IWebRequestHelper, string> OnPictureRequestComplete;

		#endregion

        private UnityWebRequestAsyncOperation Request { get; set; }

		bool m_killGameObjectOnDestroy;
		string m_pictureRequestData;

		/// <summary>
		/// Starts a request.
		/// </summary>
		/// <param name="p_url">URL.</param>
		public void StartRequest(string p_url)
		{
			if (Request != null)
			{
				return;
			}

			// The request has no download handler, so completion can be observed but no response
			// body is kept.
			Request = new UnityWebRequest(p_url).SendWebRequest();
			// Enabling the component lets Update poll the request each frame.
			enabled = true;
		}

		public void StartPictureRequest (string p_url, string p_data) {
			if (Request != null)
			{
				return;
			}

			Request = new UnityWebRequest(p_url).SendWebRequest();
			// The data is not sent; it is handed back unchanged to OnPictureRequestComplete
			// listeners.
			m_pictureRequestData = p_data;
			enabled = true;
		}

		/// <summary>
		/// Starts the request.
		/// </summary>
		/// <param name="p_url">URL.</param>
		/// <param name="p_data">WWWForm data.</param>
		public void StartRequest(string p_url, WWWForm p_data)
		{
			if (Request != null)
			{
				return;
			}

			Request = UnityWebRequest.Post(p_url, p_data).SendWebRequest();
			enabled = true;
		}

		/// <summary>
		/// Starts the request.
		/// </summary>
		/// <param name="p_url">URL.</param>
		/// <param name="p_data">Raw data.</param>
		/// <param name="headerName">Header name.</param>
		/// <param name="headerValue">Header value.</param>
		public void StartRequest(string p_url, byte[] p_data, string headerName, string headerValue)
		{
			// Unlike the other overloads, this one does not check for a request already in flight
			// and replaces it.
			var webRequest = new UnityWebRequest(p_url);

			webRequest.uploadHandler = new UploadHandlerRaw(p_data);
			// The header value also becomes the upload content type, so this overload suits a
			// Content-Type header.
			webRequest.uploadHandler.contentType = headerValue;
			webRequest.downloadHandler = new DownloadHandlerBuffer();

			webRequest.SetRequestHeader(headerName, headerValue);
			webRequest.chunkedTransfer = false;
			webRequest.useHttpContinue = false;
			// Timeout is in seconds; the other overloads keep the default.
			webRequest.timeout = 10;
			webRequest.method = "POST";
            
			Request = webRequest.SendWebRequest();
			enabled = true;
		}

		#region Unity

        /// <summary>
        /// A helper added without a request stays disabled, so Update does not destroy it right
        /// away.
        /// </summary>
        private void Awake()
        {
            if (Request == null)
            {
                enabled = false;
            }
        }

        /// <summary>
        /// Update runs only while enabled, so the request is polled once per frame after a start
        /// call.
        /// </summary>
        private void Update()
        {
            if (Request == null)
            {
                Destroy(this);
                return;
            }            

			// Both events fire on completion whether the request succeeded or failed; listeners
			// inspect the request themselves.
			if (Request.isDone)
			{
				// Notify
				OnRequestComplete.SafeCall(this);
				OnPictureRequestComplete.SafeCall(this, this.m_pictureRequestData);

				// Handlers are cleared so no listener is called twice or kept alive by the helper.
				OnRequestComplete = null;
				OnPictureRequestComplete = null;

				// Destroy this component or the container GameObject
				if (m_killGameObjectOnDestroy)
				{
					Destroy(gameObject);
				}
				else
				{
					Destroy(this);
				}
			}
		}

		#endregion

		#region Creation

		/// <summary>
		/// Creates a new WebRequestHelper instance, that kills its GameObject once it has finished the Request.
		/// </summary>
		/// <returns>The request.</returns>
		internal static WebRequestHelper CreateRequest()
		{
			// Time.time makes object names tell apart requests created at different moments.
			var go = new GameObject("WebRequest_" + Time.time);
			var newHelper = go.AddComponent<WebRequestHelper>();
			// Helpers made here own their GameObject, so completion destroys the whole object.
			newHelper.m_killGameObjectOnDestroy = true;

			return newHelper;
		}

        public UnityWebRequestAsyncOperation GetRequest()
        {
            return Request;
        }

		#endregion
	}
}
