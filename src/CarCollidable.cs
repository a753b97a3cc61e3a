/*
 * Collision component on a car. Initialize binds it to the car's view and, depending on whether
 * the view is a player or an enemy view, loads collision tuning from the matching data. The speed
 * getters read through the view's controller, so they need Initialize first.
 */
using UnityEngine;

public class CarCollidable : Collidable
{
	private Collider m_collider;

	private ICarTrackView m_view;

	public ICarTrackView View => m_view;

	public float SpeedLoss { get; private set; }

	public float LateralSpeedLoss { get; private set; }

	public float SpeedDifferenceFactor { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		m_collider = GetComponent<Collider>();
	}

	public void ApplyLateralImpact(float p_force, float p_sign)
	{
		if (m_view != null)
		{
			m_view.ApplyLateralImpact(p_force, p_sign);
		}
	}

	public float GetCurrentSpeedInKPH()
	{
		return m_view.Controller.CurrentSpeedKPH;
	}

	public float GetCurrentSpeed()
	{
		return m_view.Controller.CurrentSpeed;
	}

	public void ApplyBackwardsImpact(float p_force)
	{
		if (m_view != null)
		{
		}
	}

	public void SetColliderState(bool p_state)
	{
		m_collider.enabled = p_state;
	}

	public void Initialize(ICarTrackView p_view)
	{
		m_view = p_view;
		if (m_view is PlayerCarTrackView)
		{
			SetValuesFromData(RRApplication.Instance.Resources.PlayerCollisionData);
		}
		if (m_view is EnemyCarTrackView)
		{
			SetValuesFromData(RRApplication.Instance.Resources.EnemyCollisionData);
		}
	}

	private void SetValuesFromData(CollisionData p_data)
	{
		m_speedBoost = p_data.SpeedBoost;
		m_lateralForceOnHit = p_data.LateralForce;
		m_overrideSpeed = false;
		SpeedLoss = p_data.SpeedLoss;
		LateralSpeedLoss = p_data.LateralSpeedLoss;
		// Stored as 1 plus the data value, so a data value of 0.2 makes BaseCar scale the speed
		// gap by 1.2.
		SpeedDifferenceFactor = 1f + p_data.SpeedDifferenceFactor;
	}
}
