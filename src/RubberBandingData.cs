using System;
using System.Collections.Generic;

/// <summary>
/// A race's rubber banding: how enemy top speeds derive from the reference and the player's speed,
/// and how they are bent so the player's place follows the expected places along the race.
/// </summary>
[Serializable]
public class RubberBandingData
{
	public float ReferenceSpeedFactor = 0.5f;

	public float ActualSpeedFactor = 0.5f;

	public List<KeyRacePositionPoint> RubberBandPositions = new List<KeyRacePositionPoint>
	{
		new KeyRacePositionPoint(0f, 12f),
		new KeyRacePositionPoint(0.4f, 6f),
		new KeyRacePositionPoint(0.8f, 3f),
		new KeyRacePositionPoint(1f, 2f)
	};

	public bool ActivatePositionRubberBand = true;

	/// <summary>
	/// Share of an enemy's speed taken off per place the player is behind the expected place.
	/// </summary>
	public float BuffFactorByPosition = 0.02f;

	public float MinSpeedFactor = 0.8f;

	public float MaxSpeedFactor = 1.1f;

	public bool ActivateAverageSpeedRubberBand = true;

	public float MinEnemySpeedFactor = 0.85f;

	public float MinPlayerSpeedFactor = 0.5f;
}
