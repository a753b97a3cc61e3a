using System.Collections.Generic;

namespace com.branevia.retroracers.model.item.game.upgrade
{
	/// <summary>
	/// A car upgrade and what it adds to the car's stats.
	/// </summary>
	public class Upgrade : GameItem
	{
		/// <summary>
		/// This upgrade's own bit; the installed upgrades are reported as the OR of their bits.
		/// </summary>
		public int BitMaskValue;

		public List<UpgradeNumber> UpgradeNumbers = new List<UpgradeNumber>();
	}
}
