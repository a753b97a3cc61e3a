using System;

/// <summary>
/// Speed lost while drifting, and how long a car must keep turning before it counts as drifting.
/// </summary>
[Serializable]
public class DriftFrictionData : FrictionDebuffData
{
	public float DriftTimeCurveTolerance = 0.6f;

	public float DriftTimeStraightTolerance = 0.3f;

	public DriftFrictionData()
	{
		MaxDebuffKPH = 15f;
		TimeUntilMaxDebuff = 1f;
		RecoveryForce = 10f;
	}
}
