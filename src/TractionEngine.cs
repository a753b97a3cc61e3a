using UnityEngine;

/// <summary>
/// Friction of rough ground: while it runs (the car is on dirt) its speed builds up to the data's
/// loss, and the owner subtracts CurrentSpeed from its own speed each update.
/// </summary>
public class TractionEngine : Engine
{
	protected CarEngine m_owner;

	/// <summary>
	/// The speed taken off the owner this update: the built-up loss per second, scaled by this
	/// update's time and by how fast the owner goes, so a car on dirt settles at a lower speed.
	/// </summary>
	public override float CurrentSpeed
	{
		get
		{
			float share = (m_owner.MaxSpeed <= 0f) ? 0f : Mathf.Clamp01(m_owner.CurrentSpeed / m_owner.MaxSpeed);
			return m_currentSpeed * TimeManager.deltaTime * share;
		}
	}

	public TractionEngine(CarEngine p_owner)
		: base(0f, 1f, null, 0f)
	{
		m_owner = p_owner;
	}

	public void OverwriteEngine(FrictionDebuffData p_data)
	{
		if (p_data != null)
		{
			SetValues(p_data.MaxDebuffKPH, p_data.TimeUntilMaxDebuff, p_data.DebuffCurve, p_data.RecoveryForce);
		}
	}
}
