using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's car: driven by the input handler, with a fuel tank, and the events the race's
/// interface listens to.
/// </summary>
public class PlayerCar : BaseCar
{
	public Action OnCoinCollect;

	public Action OnCarCollision;

	/// <summary>
	/// Track units ahead at which the curve's direction is compared with the car's.
	/// </summary>
	private const float CurveLookAhead = 10f;

	/// <summary>
	/// Change of direction over the look-ahead (the sine of its angle) that pushes with the full
	/// curve force.
	/// </summary>
	private const float SharpTurn = 0.2f;

	private CarFuelTank m_fuelTank;

	public override bool IsPlayer => true;

	public PlayerCarTrackView PlayerView => View as PlayerCarTrackView;

	public CarFuelTank FuelTank => m_fuelTank;

	public PlayerCar(CurvePosition p_evaluator)
		: base(p_evaluator)
	{
	}

	/// <summary>
	/// The model's stats count with the player's upgrades.
	/// </summary>
	public override void SetCarModel(CarModel p_carModel)
	{
		base.SetCarModel(p_carModel);
		m_propertyManager.SetUpgradeValues(RRApplication.Instance.Upgrades.GetUpgradeValues());
		if (PlayerView != null)
		{
			PlayerView.CarModelId = p_carModel.ItemId;
		}
	}

	/// <summary>
	/// Sets up the engine's braking, nitro, slope and drift from the car's data and fills the tank.
	/// </summary>
	public override void InitializeEngine()
	{
		base.InitializeEngine();
		m_engine.SetLesserBrakingValues(m_propertyManager.GetBrakingSpeedThreshold(), m_propertyManager.GetLesserBrakingForce());
		m_engine.UpdateNitroData();
		m_engine.UpdateSlopeData();
		m_engine.UpdateDriftingData(m_propertyManager.DriftFrictionData);
		m_propertyManager.RemainingNitroUses = m_propertyManager.GetNitroUses();
		DriftTimeCurveTolerance = m_propertyManager.DriftFrictionData.DriftTimeCurveTolerance;
		DriftTimeStraightTolerance = m_propertyManager.DriftFrictionData.DriftTimeStraightTolerance;
		m_fuelTank = new CarFuelTank(m_propertyManager.GetMaxFuel());
		m_fuelTank.SetEngine(m_engine);
		m_fuelTank.OnOutOfFuel += HandleFuelChange;
		m_fuelTank.OnFuelRegain += HandleFuelChange;
	}

	private void HandleFuelChange()
	{
		m_engine.OutOfFuel = m_fuelTank.FuelLevel <= 0f;
	}

	/// <summary>
	/// The motor's sounds and pitch range: nothing in the race plays the motor, so none is kept.
	/// </summary>
	public void SetMotorData(List<AudioClip> p_motorSounds, float p_minPitch, float p_maxPitch, string p_engineMixerGroup)
	{
	}

	public void TutorialSetLowFuel()
	{
		m_fuelTank.TutorialLowFuel();
	}

	/// <summary>
	/// A coin picked up on the track: listeners hear it before the race counts it.
	/// </summary>
	public void CollectCoin()
	{
		OnCoinCollect.SafeCall();
		RRApplication.Instance.Game.RegisterCollectedCoin();
	}

	/// <summary>
	/// While racing, the pedal drives the engine and the steering moves the car across the road;
	/// steering fast for long enough starts a drift.
	/// </summary>
	public override void Update()
	{
		float steering = 0f;
		if (IsActive)
		{
			InputHandler input = RRApplication.Instance.Input;
			steering = Mathf.Clamp(input.GetHorizontalAxis(), -1f, 1f);
			m_engine.IsAccelerating = input.GetVerticalAxis() > 0f && !m_lostControl;
			m_fuelTank.UpdateFuel();
			ForceLateralOffset(LateralOffset + GetCurrentCurveLateralForce());
		}
		else
		{
			m_engine.IsAccelerating = false;
		}
		m_lateralController.SetSteering(steering * GetCurrentTurningStrength());
		View.SetTurningDirection(steering);
		m_driftTimerRunning = steering != 0f && CurrentSpeedKPH > DriftSpeedTolerance;
		base.Update();
		PlayerView.Place(new Vector3(LateralOffset, 0f, 0f));
	}

	/// <summary>
	/// Each contact with another car is told to the listeners and costs fuel; hitting a prop costs
	/// fuel too.
	/// </summary>
	protected override void TreatCollision(Collidable p_collidable)
	{
		base.TreatCollision(p_collidable);
		if (p_collidable is CarCollidable)
		{
			OnCarCollision.SafeCall();
			m_fuelTank.LoseCarCollisionFuel();
		}
		else
		{
			m_fuelTank.LosePropCollisionFuel();
		}
	}

	/// <summary>
	/// How far the curve pushes the car to its outside this frame: more in a sharper curve and at a
	/// higher speed.
	/// </summary>
	protected override float GetCurrentCurveLateralForce()
	{
		if (m_engine == null || !m_curvePosition.IsInitialized)
		{
			return 0f;
		}
		float offset = m_curvePosition.ReferenceOffset;
		Vector3 here = m_curvePosition.GetTangentAtCurvePercentOffset(offset);
		Vector3 ahead = m_curvePosition.GetTangentAtCurvePercentOffset(offset + CurveLookAhead / RRApplication.Instance.GridPositioner.TrackLength);
		float turn = here.z * ahead.x - here.x * ahead.z;
		return -Mathf.Clamp(turn / SharpTurn, -1f, 1f) * m_propertyManager.GetRelativeCurveForce() * NormalizedSpeed * TimeManager.deltaTime;
	}

	public override float GetTrackSlopeAngle()
	{
		return SlopeEngine.GetCurveSlopeAngle(m_curvePosition);
	}
}
