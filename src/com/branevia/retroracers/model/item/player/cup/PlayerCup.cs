using System;
using com.branevia.retroracers.model.item.game.cup;

namespace com.branevia.retroracers.model.item.player.cup
{
	/// <summary>
	/// A cup the player has unlocked.
	/// </summary>
	[Serializable]
	public class PlayerCup : PlayerItem
	{
		public PlayerCup()
		{
		}

		public PlayerCup(Cup p_cup) : base(p_cup)
		{
		}
	}
}
