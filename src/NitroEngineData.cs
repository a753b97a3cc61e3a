using System;
using UnityEngine;

/// <summary>
/// A car's nitro: the extra top speed, how fast it is reached, how fast it fades, how long one use
/// lasts and how many uses a race gives.
/// </summary>
[Serializable]
public class NitroEngineData
{
	public float MaxSpeedBuffInKPH = 60f;

	public float ZeroToMaxInSeconds = 1.5f;

	public AnimationCurve AccelerationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	/// <summary>
	/// Units per second the extra speed falls each second once the nitro ends.
	/// </summary>
	public float StabilizationSpeed = 6f;

	public float Duration = 4f;

	public int Uses = 3;
}
