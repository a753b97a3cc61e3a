using System.Collections.Generic;

namespace com.branevia.retroracers.model.item.game.cup
{
	/// <summary>
	/// A cup and its cities, unlocked once the player has TokenCost tokens.
	/// </summary>
	public class Cup : GameItem
	{
		public int TokenCost;

		public List<string> CityIds = new List<string>();

		/// <summary>
		/// Car given when the whole cup reaches gold.
		/// </summary>
		public string PrizeCar;
	}
}
