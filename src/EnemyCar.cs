using UnityEngine;

/// <summary>
/// An opponent: always at full throttle once the race starts, with a top speed set from the
/// player's and bent by the rubber banding, keeping to its lane and moving over to pass the player.
/// </summary>
public class EnemyCar : BaseCar
{
	/// <summary>
	/// Units ahead within which an opponent behind the player moves over to pass.
	/// </summary>
	private const float PassDistance = 15f;

	private float m_speedFactor;

	private float m_laneOffset;

	private float m_targetOffset;

	public EnemyCarTrackView EnemyView => View as EnemyCarTrackView;

	/// <summary>
	/// Track units the car is ahead of the player (negative behind).
	/// </summary>
	public float DistanceToPlayer { get; private set; }

	public EnemyCar(CurvePosition p_evaluator, CarData p_data, float p_speedFactor)
		: base(p_evaluator)
	{
		SetBaseData(p_data);
		m_speedFactor = p_speedFactor;
	}

	/// <summary>
	/// The car takes a copy of the model's stats, with its share of the rubber banding's speed as
	/// its top speed.
	/// </summary>
	public override void SetCarModel(CarModel p_carModel)
	{
		m_propertyManager.OverrideCarModelValues(p_carModel);
		m_propertyManager.CarModel.MaxSpeedInKPH = RubberBandingManager.GetEnemyMaxSpeedKPH(m_speedFactor);
	}

	public override void InitializeEngine()
	{
		base.InitializeEngine();
		m_engine.SetLesserBrakingValues(m_propertyManager.GetBrakingSpeedThreshold(), m_propertyManager.GetLesserBrakingForce());
		m_engine.UpdateNitroData();
		m_engine.UpdateSlopeData();
		m_engine.UpdateDriftingData(m_propertyManager.DriftFrictionData);
	}

	public override void ForceLateralOffset(float p_offset)
	{
		base.ForceLateralOffset(p_offset);
		m_laneOffset = m_targetOffset = p_offset;
	}

	public override void Update()
	{
		if (IsActive)
		{
			m_engine.SetMaxSpeed(MaxSpeed + RRApplication.Instance.RubberBanding.GetRubberBandBonus(this));
		}
		m_engine.IsAccelerating = IsActive;
		UpdateDistanceToPlayer();
		Steer();
		base.Update();
		EnemyView.Place(new Vector3(LateralOffset, 0f, DistanceToPlayer));
	}

	private void UpdateDistanceToPlayer()
	{
		PlayerCar player = RRApplication.Instance.Game.PlayerCar;
		DistanceToPlayer = (player == null) ? 0f : (CurrentTravelled - player.CurrentTravelled) * RRApplication.Instance.GridPositioner.TrackLength;
	}

	/// <summary>
	/// Behind the player and about to touch, the car moves a car's width aside to pass; otherwise it
	/// goes back to its lane.
	/// </summary>
	private void Steer()
	{
		PlayerCar player = RRApplication.Instance.Game.PlayerCar;
		float width = m_trackView.Width;
		if (player != null && DistanceToPlayer < 0f && DistanceToPlayer > -PassDistance && Mathf.Abs(player.LateralOffset - m_targetOffset) < width)
		{
			float side = (player.LateralOffset > 0f) ? -1f : 1f;
			m_targetOffset = player.LateralOffset + side * width * 1.2f;
		}
		else if (DistanceToPlayer >= 0f || DistanceToPlayer <= -PassDistance)
		{
			m_targetOffset = m_laneOffset;
		}
		float maxLateralSpeed = GetCurrentTurningStrength();
		float lateralSpeed = Mathf.Clamp((m_targetOffset - LateralOffset) * 3f, -maxLateralSpeed, maxLateralSpeed);
		m_lateralController.SetSteering(lateralSpeed);
		m_trackView.SetTurningDirection((maxLateralSpeed <= 0f) ? 0f : (lateralSpeed / maxLateralSpeed));
	}

	public override float GetTrackSlopeAngle()
	{
		return SlopeEngine.GetCurveSlopeAngle(m_curvePosition);
	}
}
