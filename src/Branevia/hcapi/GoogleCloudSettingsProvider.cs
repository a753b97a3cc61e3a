using System;
using UnityEngine;

namespace Branevia.hcapi
{
	/// <summary>
	/// Gives the services settings from the game's settings asset.
	/// </summary>
	public static class GoogleCloudSettingsProvider
	{
		const string ASSET_PATH = "GoogleCloudSettings";
		const string PORT_VARIABLE = "LEADERBOARD_PORT";

		/// <summary>
		/// Loaded on each call, so a port set in LEADERBOARD_PORT replaces the asset's one as soon as it is set.
		/// </summary>
		public static GoogleCloudSettings Settings
		{
			get
			{
				var settings = Resources.Load<GoogleCloudSettings>(ASSET_PATH);
				settings.Port = int.TryParse(Environment.GetEnvironmentVariable(PORT_VARIABLE), out int port) ? port : settings.Port;
				return settings;
			}
		}
	}
}
