using UnityEngine;

/// <summary>
/// Speed given by the road's slope: downhill adds up to the downhill maximum, uphill takes off up
/// to the uphill maximum, each reached over the time until max speed at a full 45 degree slope.
/// </summary>
public class SlopeEngine : Engine
{
	private const float FullSlopeAngle = 45f;

	private CarEngine m_owner;

	private float m_maxSpeedUphill;

	private float m_maxSpeedDownhill;

	private float m_sign;

	/// <summary>
	/// Positive downhill, negative uphill.
	/// </summary>
	public override float CurrentSpeed => m_sign * m_currentSpeed;

	public override float InternalMaxSpeed
	{
		get
		{
			float angle = GetSlopeAngle();
			float share = Mathf.Clamp01(Mathf.Abs(angle) / FullSlopeAngle);
			return share * ((angle < 0f) ? m_maxSpeedDownhill : m_maxSpeedUphill);
		}
	}

	public SlopeEngine(CarEngine p_owner, float p_maxSpeedUphillKPH, float p_maxSpeedDownhillKPH, float p_timeUntilMaxSpeed, AnimationCurve p_curve, float p_brakeForce)
		: base(0f, p_timeUntilMaxSpeed, p_curve, p_brakeForce)
	{
		m_owner = p_owner;
		SetupSlope(p_maxSpeedUphillKPH, p_maxSpeedDownhillKPH, p_timeUntilMaxSpeed, p_curve, p_brakeForce);
	}

	public void SetupSlope(float p_maxSpeedUphillKPH, float p_maxSpeedDownhillKPH, float p_timeUntilMaxSpeed, AnimationCurve p_curve, float p_brakeForce)
	{
		m_maxSpeedUphill = p_maxSpeedUphillKPH * KPH_TO_UNITS_PER_SECOND;
		m_maxSpeedDownhill = p_maxSpeedDownhillKPH * KPH_TO_UNITS_PER_SECOND;
		SetValues(0f, p_timeUntilMaxSpeed, p_curve, p_brakeForce);
	}

	/// <summary>
	/// Only a moving car gains or loses speed on a slope; a change of direction first lets the old
	/// speed fall away.
	/// </summary>
	public override void UpdateEngine()
	{
		float angle = GetSlopeAngle();
		float sign = (angle < 0f) ? 1f : -1f;
		if (sign != m_sign && m_currentSpeed > 0f)
		{
			IsAccelerating = false;
		}
		else
		{
			m_sign = sign;
			IsAccelerating = angle != 0f && m_owner.IsAccelerating;
		}
		base.UpdateEngine();
	}

	/// <summary>
	/// The angle in degrees of the curve where the car is, positive uphill.
	/// </summary>
	public static float GetCurveSlopeAngle(CurvePosition p_position)
	{
		if (p_position == null || !p_position.IsInitialized)
		{
			return 0f;
		}
		Vector3 tangent = p_position.GetTangentAtCurvePercentOffset(p_position.ReferenceOffset);
		return (float)(System.Math.Asin(Mathf.Clamp(tangent.y, -1f, 1f)) * 180.0 / System.Math.PI);
	}

	private float GetSlopeAngle()
	{
		return (m_owner == null || m_owner.Controller == null) ? 0f : m_owner.Controller.GetTrackSlopeAngle();
	}
}
