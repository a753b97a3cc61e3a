using UnityEngine;

namespace com.branevia.retroracers.model.item.game.race.ui
{
	/// <summary>
	/// How a race looks on the map; the asset is named after the race id followed by "_ui".
	/// </summary>
	public class RaceUIData : ScriptableObject
	{
		/// <summary>
		/// The race's environment animation, which tells its weather conditions.
		/// </summary>
		public string EnvironmentAnimation;
	}
}
