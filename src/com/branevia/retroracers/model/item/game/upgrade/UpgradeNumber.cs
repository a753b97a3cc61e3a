namespace com.branevia.retroracers.model.item.game.upgrade
{
	/// <summary>
	/// What an upgrade adds to one stat; negative where a lower value is better.
	/// </summary>
	public class UpgradeNumber
	{
		public UpgradeType Type;

		public float Value;
	}
}
