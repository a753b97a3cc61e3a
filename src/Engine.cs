using UnityEngine;

/// <summary>
/// Speed along the track: while accelerating, the gear curve gives the share of the top speed
/// reached after a share of the zero-to-max time; otherwise the braking force slows it down.
/// </summary>
public class Engine
{
	/// <summary>
	/// Track units are metres, so one kilometre per hour is 1/3.6 units per second.
	/// </summary>
	public const float KPH_TO_UNITS_PER_SECOND = 1f / 3.6f;

	protected float m_currentSpeed;

	protected float m_maxSpeed;

	protected float m_zeroToMax;

	protected AnimationCurve m_gearCurve;

	protected float m_brakingForce;

	protected bool m_isAccelerating;

	/// <summary>
	/// Seconds along the gear curve, read at m_accelTimer / m_zeroToMax.
	/// </summary>
	protected float m_accelTimer;

	public virtual float CurrentSpeed => m_currentSpeed;

	/// <summary>
	/// Set by the car's fuel tank; subclasses decide what running dry does.
	/// </summary>
	public bool OutOfFuel { get; set; }

	public float CurrentSpeedKPH => CurrentSpeed / KPH_TO_UNITS_PER_SECOND;

	public float MaxSpeed => m_maxSpeed;

	/// <summary>
	/// The top speed the gear curve is scaled to; subclasses lower it (running out of fuel).
	/// </summary>
	public virtual float InternalMaxSpeed => m_maxSpeed;

	public virtual bool IsAccelerating
	{
		get
		{
			return m_isAccelerating;
		}
		set
		{
			bool wasAccelerating = m_isAccelerating;
			m_isAccelerating = value;
			if (!wasAccelerating && value)
			{
				OnStartAccelerating();
			}
		}
	}

	/// <summary>
	/// Units per second lost each second while not accelerating or above the top speed.
	/// </summary>
	public virtual float BrakingForce => m_brakingForce;

	public Engine(float p_maxSpeedKPH, float p_zeroToMax, AnimationCurve p_gearCurve, float p_brakeForce)
	{
		SetValues(p_maxSpeedKPH, p_zeroToMax, p_gearCurve, p_brakeForce);
		Initiate();
	}

	protected void SetValues(float p_maxSpeedKPH, float p_zeroToMax, AnimationCurve p_gearCurve, float p_brakeForce)
	{
		m_maxSpeed = p_maxSpeedKPH * KPH_TO_UNITS_PER_SECOND;
		m_zeroToMax = Mathf.Max(p_zeroToMax, 0.01f);
		m_gearCurve = p_gearCurve ?? AnimationCurve.Linear(0f, 0f, 1f, 1f);
		m_brakingForce = p_brakeForce;
		UpdateAccelTimer();
	}

	/// <summary>
	/// Changes the top speed, in units per second, keeping the rest.
	/// </summary>
	public void SetMaxSpeed(float p_maxSpeed)
	{
		m_maxSpeed = Mathf.Max(p_maxSpeed, 0f);
	}

	/// <summary>
	/// Runs once at construction, after the values are set.
	/// </summary>
	protected virtual void Initiate()
	{
		m_currentSpeed = 0f;
		m_accelTimer = 0f;
	}

	protected virtual void OnStartAccelerating()
	{
		UpdateAccelTimer();
	}

	/// <summary>
	/// Puts the gear curve back at the current speed, after something else changed the speed.
	/// </summary>
	public void RefreshGears()
	{
		UpdateAccelTimer();
	}

	public virtual void UpdateEngine()
	{
		CalculateSpeed();
	}

	protected virtual void CalculateSpeed()
	{
		float maxSpeed = InternalMaxSpeed;
		if (m_isAccelerating && m_currentSpeed <= maxSpeed)
		{
			// The curve is picked up again at the current speed, so any change made since the last
			// update (boosts, friction) carries on from there.
			UpdateAccelTimer();
			m_accelTimer = Mathf.Min(m_accelTimer + TimeManager.deltaTime, m_zeroToMax);
			m_currentSpeed = Mathf.Min(Mathf.Max(m_currentSpeed, m_gearCurve.Evaluate(m_accelTimer / m_zeroToMax) * maxSpeed), maxSpeed);
		}
		else
		{
			// Above the top speed while accelerating, the speed falls back to it and stays there.
			float floor = m_isAccelerating ? maxSpeed : 0f;
			m_currentSpeed = Mathf.Max(m_currentSpeed - BrakingForce * TimeManager.deltaTime, floor);
		}
	}

	/// <summary>
	/// Finds the time on the gear curve whose speed is the current speed (the curve is taken as
	/// rising).
	/// </summary>
	protected void UpdateAccelTimer()
	{
		float maxSpeed = InternalMaxSpeed;
		if (m_gearCurve == null || maxSpeed <= 0f)
		{
			m_accelTimer = 0f;
			return;
		}
		float target = Mathf.Clamp01(m_currentSpeed / maxSpeed);
		float low = 0f;
		float high = 1f;
		for (int i = 0; i < 16; i++)
		{
			float mid = (low + high) * 0.5f;
			if (m_gearCurve.Evaluate(mid) < target)
			{
				low = mid;
			}
			else
			{
				high = mid;
			}
		}
		m_accelTimer = high * m_zeroToMax;
	}

	public void ApplySpeedBoost(float p_boost)
	{
		m_currentSpeed = Mathf.Max(m_currentSpeed + p_boost, 0f);
		UpdateAccelTimer();
	}

	public virtual void ApplySpeedBoostKPH(float p_boost)
	{
		ApplySpeedBoost(p_boost * KPH_TO_UNITS_PER_SECOND);
	}

	public void OverrideSpeed(float p_speed)
	{
		m_currentSpeed = Mathf.Max(p_speed, 0f);
		UpdateAccelTimer();
	}

	public void OverrideSpeedKPH(float p_speedKPH)
	{
		OverrideSpeed(p_speedKPH * KPH_TO_UNITS_PER_SECOND);
	}
}
