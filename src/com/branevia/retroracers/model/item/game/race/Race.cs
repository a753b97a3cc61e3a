using System.Collections.Generic;
using UnityEngine;

namespace com.branevia.retroracers.model.item.game.race
{
	/// <summary>
	/// A race; its id is also the name of its track scene.
	/// </summary>
	public class Race : GameItem
	{
		/// <summary>
		/// Tokens for first place; lower places get less.
		/// </summary>
		public int TokenPrize;

		public int NumberOfCoins;

		/// <summary>
		/// Set from the city that lists this race when the content is loaded.
		/// </summary>
		public string CityId;

		/// <summary>
		/// Set from the cup that lists this race's city when the content is loaded.
		/// </summary>
		public string CupId;

		public int NumberOfLaps = 3;

		/// <summary>
		/// Length of one race in kilometres.
		/// </summary>
		public float RaceDistance;

		/// <summary>
		/// The track's outline for the minimap of the race panel, in panel units.
		/// </summary>
		public List<Vector2> MinimapPoints = new List<Vector2>();

		/// <summary>
		/// Degrees the minimap is turned by.
		/// </summary>
		public float MinimapRotation;

		/// <summary>
		/// Share of the track, from 0 to 1, where the finish line lies.
		/// </summary>
		public float FinishLinePercentage;
	}
}
