using System;
using UnityEngine;

/// <summary>
/// Speed a slope gives or takes at a full 45 degree slope, and how fast it is reached.
/// </summary>
[Serializable]
public class SlopeEngineData
{
	public float MaxSpeedUphillKPH = 30f;

	public float MaxSpeedDownhillKPH = 30f;

	public float TimeUntilMaxSpeed = 3f;

	public AnimationCurve AccelerationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public float BrakeForce = 20f;
}
