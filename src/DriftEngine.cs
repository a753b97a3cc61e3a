/// <summary>
/// Speed lost while the car drifts: it builds up while the owner's car is drifting and fades when
/// it stops; CurrentSpeed is negative and is added to the car's speed.
/// </summary>
public class DriftEngine : TractionEngine
{
	public override float CurrentSpeed => -m_currentSpeed;

	public DriftEngine(CarEngine p_owner)
		: base(p_owner)
	{
	}

	public override void UpdateEngine()
	{
		IsAccelerating = m_owner.Controller != null && m_owner.Controller.IsDrifting;
		base.UpdateEngine();
	}
}
