using com.branevia.retroracers.model.item.game;
using UnityEngine;

/// <summary>
/// A car the player can drive, with its engine sound and base stats.
/// </summary>
public class CarModel : GameItem
{
	public MotorType MotorType;

	public float MinMotorPitch;

	public float MaxMotorPitch;

	/// <summary>
	/// The car's model; it is not part of the JSON content, so it stays null until a scene sets it.
	/// </summary>
	public GameObject ModelPrefab;

	public float ZeroToMaxSpeedInSeconds;

	public float MaxSpeedInKPH;

	public float TurningStrength;

	public float TankCapacity;

	/// <summary>
	/// The car's own nitro.
	/// </summary>
	public NitroEngineData NitroData = new NitroEngineData();
}
