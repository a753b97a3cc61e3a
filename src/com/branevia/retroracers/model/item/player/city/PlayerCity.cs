using System;
using com.branevia.retroracers.model.item.game.city;

namespace com.branevia.retroracers.model.item.player.city
{
	/// <summary>
	/// A city the player has unlocked.
	/// </summary>
	[Serializable]
	public class PlayerCity : PlayerItem
	{
		/// <summary>
		/// Set once the player has seen the pop-up for this unlocked bonus city.
		/// </summary>
		public bool IsBonusAndSeenPopup;

		public PlayerCity()
		{
		}

		public PlayerCity(City p_city) : base(p_city)
		{
		}
	}
}
