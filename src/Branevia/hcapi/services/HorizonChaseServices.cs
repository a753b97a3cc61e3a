using System;
using System.Collections;
using System.Text;
using LitJson;
using UnityEngine.Networking;
using Branevia.hcapi.services.util;
using Branevia.hcapi.model.response;
using Branevia.hcapi.model.request.leaderboard;

namespace Branevia.hcapi.services
{
	/// <summary>
	/// Calls the game's web services through a request helper.
	/// </summary>
	public class HorizonChaseServices
	{
		const string SET_SCORE_PATH = "/scores";
		const string TRACK_QUERY = "?track=";
		const string SCORES_KEY = "scores";
		const string MESSAGE_KEY = "message";
		const string SUCCESS_KEY = "success";

		GoogleCloudSettings m_settings;
		IWebRequestHelper m_helper;

		public HorizonChaseServices(GoogleCloudSettings p_settings, IWebRequestHelper p_helper)
		{
			m_settings = p_settings;
			m_helper = p_helper;
		}

		/// <summary>
		/// Posts a race time to the leaderboard. The callback gets the answer, failures included.
		/// </summary>
		public void setScore(SetScoreRequest p_request, Action<ReturnWS> p_callback)
		{
			byte[] data = Encoding.UTF8.GetBytes(JsonMapper.ToJson(p_request));

			// Listen before starting: the helper may complete on its next frame.
			m_helper.OnRequestComplete += p_helper => p_callback.SafeCall(ReadResponse(p_helper.GetRequest().webRequest));
			m_helper.StartRequest(m_settings.Url + SET_SCORE_PATH, data, "Content-Type", "application/json");
		}

		/// <summary>
		/// Reads a track's best times, best first, with a GET of its own, as the helper's GETs keep no answer. The
		/// callback gets the scores, each an fbid and a time in milliseconds, or null when the call failed.
		/// </summary>
		public static IEnumerator getScores(GoogleCloudSettings p_settings, string p_track, Action<JsonData> p_callback)
		{
			UnityWebRequest request = UnityWebRequest.Get(p_settings.Url + SET_SCORE_PATH + TRACK_QUERY + Uri.EscapeDataString(p_track));
			yield return request.SendWebRequest();
			p_callback.SafeCall(request.isNetworkError || request.isHttpError ? null : JsonMapper.ToObject(request.downloadHandler.text)[SCORES_KEY]);
		}

		/// <summary>
		/// Turns a finished request into a ReturnWS.
		/// </summary>
		static ReturnWS ReadResponse(UnityWebRequest p_request)
		{
			var result = new ReturnWS();
			result.code = p_request.responseCode;
			result.success = !p_request.isNetworkError && !p_request.isHttpError;
			result.message = p_request.error;

			string body = p_request.downloadHandler != null ? p_request.downloadHandler.text : null;
			if (string.IsNullOrEmpty(body))
			{
				return result;
			}

			try
			{
				JsonData json = JsonMapper.ToObject(body);
				if (json.IsObject && json.ContainsKey(SUCCESS_KEY) && json[SUCCESS_KEY].IsBoolean)
				{
					result.success &= (bool)json[SUCCESS_KEY];
				}
				if (json.IsObject && json.ContainsKey(MESSAGE_KEY) && json[MESSAGE_KEY] != null)
				{
					result.message = json[MESSAGE_KEY].ToString();
				}
			}
			catch (JsonException)
			{
				// Not JSON: the raw answer is the message.
				result.message = body;
			}
			return result;
		}
	}
}
