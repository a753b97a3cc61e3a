using System.Collections.Generic;

namespace com.branevia.retroracers.model.item.game.city
{
	/// <summary>
	/// A city of a cup and its races, unlocked once the player has TokenCost tokens.
	/// </summary>
	public class City : GameItem
	{
		public int TokenCost;

		/// <summary>
		/// The city's races in play order; each one opens when the one before it is finished well
		/// enough.
		/// </summary>
		public List<string> RacesIds = new List<string>();

		public bool IsBonus;

		/// <summary>
		/// Car given when the city reaches gold; only bonus cities have one.
		/// </summary>
		public string PrizeCar;

		/// <summary>
		/// Set from the cup that lists this city when the content is loaded.
		/// </summary>
		public string CupId;

		public int NumberOfRaces
		{
			get { return RacesIds.Count; }
		}
	}
}
