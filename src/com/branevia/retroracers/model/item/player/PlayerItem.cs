using System;
using com.branevia.retroracers.model.item.game;

namespace com.branevia.retroracers.model.item.player
{
	/// <summary>
	/// What the player holds of one game item. Kept in the saved profile, so its data are public
	/// fields. Two player items are equal when they are of the same kind and stand for the same
	/// game item.
	/// </summary>
	[Serializable]
	public abstract class PlayerItem
	{
		public string ItemId;

		/// <summary>
		/// Id of the game item this stands for.
		/// </summary>
		public string BaseGameItemId;

		protected PlayerItem()
		{
		}

		protected PlayerItem(GameItem p_gameItem)
		{
			ItemId = p_gameItem.ItemId;
			BaseGameItemId = p_gameItem.ItemId;
		}

		public override bool Equals(object p_other)
		{
			PlayerItem other = p_other as PlayerItem;
			return other != null && other.GetType() == GetType() && other.BaseGameItemId == BaseGameItemId;
		}

		public override int GetHashCode()
		{
			return (BaseGameItemId == null) ? 0 : BaseGameItemId.GetHashCode();
		}
	}
}
