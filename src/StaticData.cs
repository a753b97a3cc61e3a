using com.branevia.retroracers.model.item.game.race;

/// <summary>
/// What the scenes hand on to each other: the race being played, the chosen car and the cup whose
/// completion is to be congratulated.
/// </summary>
public static class StaticData
{
	public static Race Race;

	public static string CarId;

	public static string CongratulationsCupId;
}
