/// <summary>
/// What the player has reached in one cup, each count beside its total: gold trophies of its races,
/// pro scores, prize cars and the upgrades its golden cities earn.
/// </summary>
public class CupProgress
{
	/// <summary>
	/// The races of every city of the cup, bonus city included; the total of the gold trophies.
	/// </summary>
	public int RaceCount;

	public int FirstPlaces;

	public int ProScores;

	public int ProScoreTotal;

	/// <summary>
	/// The prize cars of the cup and of its cities that the player owns.
	/// </summary>
	public int CarsUnlocked;

	public int CarsTotal;

	/// <summary>
	/// One for each golden city of the cup, bonus city aside, as each earns an upgrade.
	/// </summary>
	public int UpgradesUnlocked;

	public int UpgradesTotal;
}
