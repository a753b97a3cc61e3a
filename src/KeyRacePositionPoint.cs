using System;

/// <summary>
/// The place (counted from 1) the player is expected to hold at a share of the race; points sort
/// by that share.
/// </summary>
[Serializable]
public class KeyRacePositionPoint : IComparable<KeyRacePositionPoint>
{
	public float RacePercentage;

	public float ExpectedPosition;

	public KeyRacePositionPoint()
	{
	}

	public KeyRacePositionPoint(float p_racePercentage, float p_expectedPosition)
	{
		RacePercentage = p_racePercentage;
		ExpectedPosition = p_expectedPosition;
	}

	public int CompareTo(KeyRacePositionPoint p_other)
	{
		if (p_other == null)
		{
			return 1;
		}
		return RacePercentage.CompareTo(p_other.RacePercentage);
	}
}
