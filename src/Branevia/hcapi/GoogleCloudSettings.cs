using UnityEngine;

namespace Branevia.hcapi
{
	/// <summary>
	/// Where the game's web services live; the asset is Resources/GoogleCloudSettings.
	/// </summary>
	public class GoogleCloudSettings : ScriptableObject
	{
		[SerializeField]
		string m_host;

		[SerializeField]
		int m_port;

		public int Port
		{
			get { return m_port; }
			set { m_port = value; }
		}

		/// <summary>
		/// Base address of the services, without a trailing slash.
		/// </summary>
		public string Url
		{
			get { return "http://" + m_host + ":" + m_port; }
		}
	}
}
