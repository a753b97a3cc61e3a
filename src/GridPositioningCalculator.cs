using UnityEngine;

/// <summary>
/// The starting grid behind the finish line: positions counted from 1 at the front, one car every
/// few track units, in two columns either side of the centre line.
/// </summary>
public class GridPositioningCalculator
{
	/// <summary>
	/// Track units between one grid position and the next, on a track long enough for it.
	/// </summary>
	public const float PositionSpacing = 7f;

	/// <summary>
	/// Share of a lap the whole grid may take up at most; a shorter track packs the grid closer.
	/// </summary>
	public const float MaxGridShare = 0.25f;

	/// <summary>
	/// Distance of each column from the centre line: the outer lanes of a three-lane road, so that
	/// the player's car fits between the columns in the middle lane.
	/// </summary>
	public const float ColumnOffset = 2f * CarLateralController.MinimumMaxOffset / 3f;

	private float m_finishLinePercentage;

	private float m_positionSpacing = PositionSpacing;

	/// <summary>
	/// Length of one lap in track units, from the baked curve.
	/// </summary>
	public float TrackLength { get; private set; } = 1000f;

	public void Initialize()
	{
		m_finishLinePercentage = RRApplication.Instance.RaceDataManager.Data.FinishLinePercentage;
		BakedCurve curve = RRApplication.Instance.Spline.LastBakedCurve;
		if (curve != null && curve.Length > 0f)
		{
			TrackLength = curve.Length;
		}
		// The opponents and the player, plus the player's extra share of a position.
		int positions = RRApplication.Instance.EnemyCars.EnemyCarCount + 2;
		m_positionSpacing = Mathf.Min(PositionSpacing, TrackLength * MaxGridShare / positions);
	}

	/// <summary>
	/// Where on the lap (0 to 1) a grid position is, moved by p_offset; a fractional position lies
	/// between two rows.
	/// </summary>
	public float GetSplinePercentageForPosition(float p_position, float p_offset)
	{
		float percentage = m_finishLinePercentage + p_offset - p_position * m_positionSpacing / TrackLength;
		return percentage - Mathf.FloorToInt(percentage);
	}

	/// <summary>
	/// Odd positions start left of the centre line, even ones right.
	/// </summary>
	public float GetLateralOffsetForPosition(int p_position)
	{
		return (p_position % 2 == 1) ? -ColumnOffset : ColumnOffset;
	}

	/// <summary>
	/// The car behind the grid (the player, after p_totalCars - 1 opponents) starts between the
	/// columns, on the centre line.
	/// </summary>
	public float GetCentralLateralOffset(int p_totalCars)
	{
		return 0f;
	}
}
