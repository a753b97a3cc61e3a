/// <summary>
/// Extra speed of the nitro: it builds up along the nitro curve while the nitro is on, and falls
/// away at the stabilization speed once it is off.
/// </summary>
public class NitroEngine : Engine
{
	public NitroEngine(CarEngine p_owner)
		: base(0f, 1f, null, 0f)
	{
	}

	public void Nitro(bool p_on)
	{
		IsAccelerating = p_on;
	}

	public void OverwriteEngine(float p_maxSpeedKPH, float p_zeroToMax, UnityEngine.AnimationCurve p_curve, float p_stabilizationSpeed)
	{
		SetValues(p_maxSpeedKPH, p_zeroToMax, p_curve, p_stabilizationSpeed);
	}
}
