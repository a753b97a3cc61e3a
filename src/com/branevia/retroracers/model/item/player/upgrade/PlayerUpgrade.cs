using System;
using com.branevia.retroracers.model.item.game.upgrade;

namespace com.branevia.retroracers.model.item.player.upgrade
{
	/// <summary>
	/// An upgrade the player has installed.
	/// </summary>
	[Serializable]
	public class PlayerUpgrade : PlayerItem
	{
		public PlayerUpgrade()
		{
		}

		public PlayerUpgrade(Upgrade p_upgrade) : base(p_upgrade)
		{
		}
	}
}
