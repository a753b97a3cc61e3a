using System;
using UnityEngine;

/// <summary>
/// A car's driving data shared by every model: top speed, acceleration and tank for cars without a
/// model, braking, turning, curve and collision forces, and the nitro, slope and drift data.
/// Speeds are in kilometres per hour, forces in track units per second each second.
/// </summary>
[Serializable]
public class CarData
{
	public float MaxSpeedKPH = 200f;

	public float ZeroToMaxInSeconds = 8f;

	public float TurningStrength = 1f;

	public float TankCapacity = 100f;

	/// <summary>
	/// Share of the top speed (value) reached after a share of the zero-to-max time (time).
	/// </summary>
	public AnimationCurve GearCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public float BrakingForce = 15f;

	/// <summary>
	/// Below this speed the lesser braking force is used; 0 turns it off.
	/// </summary>
	public float BrakingSpeedThresholdKPH = 60f;

	public float LesserBrakingForce = 6f;

	public float SteeringAccelFactor = 0.95f;

	public float DriftingAccelFactor = 0.9f;

	/// <summary>
	/// Units per second the car moves sideways at full steering and a turning strength of 1.
	/// </summary>
	public float LateralSpeed = 7f;

	/// <summary>
	/// Share of the lateral speed (value) at a share of SpeedThresholdKPH (time).
	/// </summary>
	public AnimationCurve TurningCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public float SpeedThresholdKPH = 40f;

	/// <summary>
	/// Units per second a curve pushes the car to its outside at top speed.
	/// </summary>
	public float RelativeCurveForce = 2f;

	public float MultiplierOnCollisionFromTheBack = 1f;

	public NitroEngineData NitroData = new NitroEngineData();

	public SlopeEngineData SlopeData = new SlopeEngineData();

	public DriftFrictionData DriftFrictionData = new DriftFrictionData();
}
