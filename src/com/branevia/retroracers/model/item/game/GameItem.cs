namespace com.branevia.retroracers.model.item.game
{
	/// <summary>
	/// An item of the game's content (a cup, city, race, car or upgrade), found by its id.
	/// </summary>
	public abstract class GameItem
	{
		public string ItemId;

		/// <summary>
		/// Localization key of the item's name.
		/// </summary>
		public string ItemName;
	}
}
