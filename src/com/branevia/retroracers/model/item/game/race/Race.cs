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
	}
}
