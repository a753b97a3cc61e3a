using System;
using com.branevia.retroracers.model.item.game.race;

namespace com.branevia.retroracers.model.item.player.race
{
	/// <summary>
	/// A race the player has opened, with the best result on it.
	/// </summary>
	[Serializable]
	public class PlayerRace : PlayerItem
	{
		/// <summary>
		/// Best finishing place, counted from 1; 0 while the race has never been finished.
		/// </summary>
		public int BestPosition;

		/// <summary>
		/// Best race time in seconds; under 0.01 while none is set.
		/// </summary>
		public double BestTime;

		public int TokensCollected;

		public int CoinsCollected;

		/// <summary>
		/// Fuel points, 0 to 10, of the best-scoring result.
		/// </summary>
		public int FuelRemaining;

		/// <summary>
		/// Set once the race was won with the full token prize and every coin.
		/// </summary>
		public bool HasProScore;

		public int TimesRaced;

		public PlayerRace()
		{
		}

		public PlayerRace(Race p_race) : base(p_race)
		{
		}

		/// <summary>
		/// Points of the best-scoring result: its tokens, coins and fuel points.
		/// </summary>
		public int Score
		{
			get { return TokensCollected + CoinsCollected + FuelRemaining; }
		}
	}
}
