using UnityEngine;

/// <summary>
/// A car's place across the road, in track units from the centre line (positive to the right):
/// moved by steering and by impacts that fade out, and kept within the maximum offset.
/// </summary>
public class CarLateralController
{
	/// <summary>
	/// Half the width a car can use: the road plus the dirt beside it.
	/// </summary>
	public const float DefaultMaxOffset = 6f;

	/// <summary>
	/// Half the width of the road itself, used while a tutorial keeps the car on it.
	/// </summary>
	public const float MinimumMaxOffset = 3.5f;

	/// <summary>
	/// Units per second an impact's lateral speed loses each second.
	/// </summary>
	private const float ImpactDecay = 20f;

	private float m_maxOffset = DefaultMaxOffset;

	private float m_steeringSpeed;

	private float m_impactSpeed;

	public float CurrentOffset { get; private set; }

	/// <summary>
	/// How far the car moved sideways this frame; the car resets it after each frame.
	/// </summary>
	public float CurrentOffsetDelta { get; set; }

	/// <summary>
	/// Lateral speed in units per second the car steers with until changed.
	/// </summary>
	public void SetSteering(float p_lateralSpeed)
	{
		m_steeringSpeed = p_lateralSpeed;
	}

	public void Update()
	{
		SetCurrentOffset(CurrentOffset + (m_steeringSpeed + m_impactSpeed) * TimeManager.deltaTime);
		float decay = ImpactDecay * TimeManager.deltaTime;
		m_impactSpeed = (Mathf.Abs(m_impactSpeed) <= decay) ? 0f : (m_impactSpeed - Mathf.Sign(m_impactSpeed) * decay);
	}

	public void SetCurrentOffset(float p_offset)
	{
		float offset = Mathf.Clamp(p_offset, -m_maxOffset, m_maxOffset);
		CurrentOffsetDelta += offset - CurrentOffset;
		CurrentOffset = offset;
	}

	/// <summary>
	/// Pushes the car sideways: p_force is a lateral speed that fades out, signed like the offset.
	/// </summary>
	public void ApplyForce(float p_force)
	{
		m_impactSpeed += p_force;
	}

	public void ForceMinimumMaxOffset()
	{
		m_maxOffset = MinimumMaxOffset;
		SetCurrentOffset(CurrentOffset);
	}
}
