using System;

/// <summary>
/// What a car-to-car contact does to a car: speeds in kilometres per hour, lateral force in track
/// units per second.
/// </summary>
[Serializable]
public class CollisionData
{
	/// <summary>
	/// Speed gained by a car hit from behind.
	/// </summary>
	public float SpeedBoost = 10f;

	public float LateralForce = 8f;

	/// <summary>
	/// Flat speed lost by a car that runs into the one ahead.
	/// </summary>
	public float SpeedLoss = 20f;

	public float LateralSpeedLoss = 5f;

	/// <summary>
	/// Extra share of the speed gap lost in a frontal contact, on top of the whole gap.
	/// </summary>
	public float SpeedDifferenceFactor = 0.2f;
}
