/*
 * Builds a car's driving values from a CarModel's four stats when one is set, otherwise from the
 * matching base CarData fields, and adds per-type upgrade bonuses on top. All other values come
 * straight from the base CarData. Drift, slope and nitro data can each be overridden and otherwise
 * fall back to the base data. GetCarMaxSpeed converts the kilometres-per-hour top speed into
 * engine units.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A car's driving values: the model's stats (or the base data's, for a car without a model) plus
/// the upgrade values, and the rest from the base car data.
/// </summary>
public class BaseCarPropertyManager : ICarPropertyManager
{
	private CarData m_baseCarData = new CarData();

	private DriftFrictionData m_driftFrictionData;

	private SlopeEngineData m_slopeData;

	private NitroEngineData m_nitroData;

	/// <summary>
	/// Indexed by the UpgradeType's integer value; an index past the end reads as no bonus.
	/// </summary>
	private List<float> m_upgradeValues = new List<float>();

	/// <summary>
	/// Until set, the base car data's drift, slope and nitro data are used.
	/// </summary>
	public DriftFrictionData DriftFrictionData
	{
		get { return m_driftFrictionData ?? m_baseCarData.DriftFrictionData; }
		set { m_driftFrictionData = value; }
	}

	public SlopeEngineData SlopeData
	{
		get { return m_slopeData ?? m_baseCarData.SlopeData; }
		set { m_slopeData = value; }
	}

	public NitroEngineData NitroData
	{
		get { return m_nitroData ?? m_baseCarData.NitroData; }
		set { m_nitroData = value; }
	}

	/// <summary>
	/// Setting null stores a fresh CarData, so the base-data reads below never meet a null.
	/// </summary>
	public CarData BaseCarData
	{
		get { return m_baseCarData; }
		set { m_baseCarData = value ?? new CarData(); }
	}

	public CarModel CarModel { get; set; }

	public int RemainingNitroUses { get; set; }

	/// <summary>
	/// Copies four stats into the current CarModel object, creating one if none is set; a model
	/// given earlier through SetCarModel is itself changed, not replaced.
	/// </summary>
	public void OverrideCarModelValues(CarModel p_model)
	{
		if (CarModel == null)
		{
			CarModel = new CarModel();
		}
		CarModel.ZeroToMaxSpeedInSeconds = p_model.ZeroToMaxSpeedInSeconds;
		CarModel.MaxSpeedInKPH = p_model.MaxSpeedInKPH;
		CarModel.TurningStrength = p_model.TurningStrength;
		CarModel.TankCapacity = p_model.TankCapacity;
	}

	public float GetUpgradeValue(UpgradeType p_type)
	{
		int index = (int)p_type;
		return (index < m_upgradeValues.Count) ? m_upgradeValues[index] : 0f;
	}

	/// <summary>
	/// Keeps a copy, so later changes to the caller's list do not reach the car; null clears all
	/// bonuses.
	/// </summary>
	public void SetUpgradeValues(List<float> p_values)
	{
		m_upgradeValues = new List<float>(p_values ?? new List<float>());
	}

	public float GetCurrentSpeed(CarEngine p_engine)
	{
		return p_engine.CurrentSpeed;
	}

	public float GetCurrentSpeedKPH(CarEngine p_engine)
	{
		return p_engine.CurrentSpeedKPH;
	}

	/// <summary>
	/// Share of the upgraded top speed in engine units; a max speed of zero or below gives 0
	/// instead of a division by it.
	/// </summary>
	public float GetNormalizedSpeed(CarEngine p_engine)
	{
		float maxSpeed = GetCarMaxSpeed();
		return (maxSpeed <= 0f) ? 0f : (p_engine.CurrentSpeed / maxSpeed);
	}

	/// <summary>
	/// The speed as the speedometer shows it: whole kilometres per hour.
	/// </summary>
	public float GetCurrentSpeedKPHMasked(CarEngine p_engine)
	{
		// Floors rather than rounds, so 87.9 shows as 87.
		return Mathf.FloorToInt(p_engine.CurrentSpeedKPH);
	}

	public float GetCarMaxSpeed()
	{
		return GetCarMaxSpeedKPH() * Engine.KPH_TO_UNITS_PER_SECOND;
	}

	public float GetCarMaxSpeedKPH()
	{
		float baseValue = (CarModel != null) ? CarModel.MaxSpeedInKPH : m_baseCarData.MaxSpeedKPH;
		return baseValue + GetUpgradeValue(UpgradeType.MaxSpeed);
	}

	/// <summary>
	/// Upgrades take seconds off; at least half a second is kept.
	/// </summary>
	public float GetCarZeroToMax()
	{
		float baseValue = (CarModel != null) ? CarModel.ZeroToMaxSpeedInSeconds : m_baseCarData.ZeroToMaxInSeconds;
		// A 6-second base with a -1.5 upgrade gives 4.5, while a 1-second base with -0.8 is held
		// at 0.5.
		return Mathf.Max(baseValue + GetUpgradeValue(UpgradeType.ZeroToMaxSpeed), 0.5f);
	}

	public float GetSteeringAccelFactor()
	{
		return m_baseCarData.SteeringAccelFactor;
	}

	public float GetDriftingAccelFactor()
	{
		return m_baseCarData.DriftingAccelFactor;
	}

	public AnimationCurve GetGearCurve()
	{
		return m_baseCarData.GearCurve;
	}

	public float GetBrakingSpeedThreshold()
	{
		return m_baseCarData.BrakingSpeedThresholdKPH;
	}

	public float GetBrakingForce()
	{
		return m_baseCarData.BrakingForce;
	}

	public float GetLesserBrakingForce()
	{
		return m_baseCarData.LesserBrakingForce;
	}

	public AnimationCurve GetTurningCurve()
	{
		return m_baseCarData.TurningCurve;
	}

	public float GetSpeedThreshold()
	{
		return m_baseCarData.SpeedThresholdKPH;
	}

	/// <summary>
	/// Lateral speed at full steering: the turning curve read at the share of the speed threshold
	/// the car goes, so a stopped car cannot turn.
	/// </summary>
	public float GetTurningStrength(CarEngine p_engine)
	{
		if (p_engine == null)
		{
			return 0f;
		}
		float threshold = GetSpeedThreshold();
		// With a threshold of 100, 50 km/h reads the curve at 0.5 and 150 km/h clamps to 1; a
		// threshold of zero or below always reads 1.
		float share = (threshold <= 0f) ? 1f : Mathf.Clamp01(p_engine.CurrentSpeedKPH / threshold);
		return GetMaxTurningStrength() * GetTurningCurve().Evaluate(share);
	}

	public float GetMaxTurningStrength()
	{
		float baseValue = (CarModel != null) ? CarModel.TurningStrength : m_baseCarData.TurningStrength;
		// The upgrade adds to the stat before lateral speed multiplies both: a 0.2 upgrade on a
		// 1.0 stat with lateral speed 10 gives 12.
		return (baseValue + GetUpgradeValue(UpgradeType.TurnStrength)) * m_baseCarData.LateralSpeed;
	}

	public float GetRelativeCurveForce()
	{
		return m_baseCarData.RelativeCurveForce;
	}

	public float GetMultiplierOnCollisionFromTheBack()
	{
		return m_baseCarData.MultiplierOnCollisionFromTheBack;
	}

	public AnimationCurve GetNitroAccelerationCurve()
	{
		return NitroData.AccelerationCurve;
	}

	public float GetMaxSpeedWithNitroKPH()
	{
		return GetCarMaxSpeedKPH() + GetNitroMaxSpeedKPH();
	}

	public float GetNitroMaxSpeedKPH()
	{
		// The nitro upgrade raises only this buff, which GetMaxSpeedWithNitroKPH stacks on the
		// upgraded top speed.
		return NitroData.MaxSpeedBuffInKPH + GetUpgradeValue(UpgradeType.MaxNitroSpeed);
	}

	public float GetNitroZeroToMax()
	{
		return NitroData.ZeroToMaxInSeconds;
	}

	public float GetNitroStabilizationSpeed()
	{
		return NitroData.StabilizationSpeed;
	}

	public float GetNitroDuration()
	{
		return NitroData.Duration;
	}

	public int GetNitroUses()
	{
		return NitroData.Uses;
	}

	public float GetMaxFuel()
	{
		float baseValue = (CarModel != null) ? CarModel.TankCapacity : m_baseCarData.TankCapacity;
		return baseValue + GetUpgradeValue(UpgradeType.TankCapacity);
	}

	public void SetCarModel(CarModel p_carModel)
	{
		CarModel = p_carModel;
	}
}
