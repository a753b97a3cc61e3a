using System;
using UnityEngine;

/// <summary>
/// How a kind of ground or a drift slows a car: the loss builds up to MaxDebuffKPH over
/// TimeUntilMaxDebuff seconds along DebuffCurve, and falls away at RecoveryForce once it stops.
/// </summary>
[Serializable]
public class FrictionDebuffData
{
	public float MaxDebuffKPH = 45f;

	public float TimeUntilMaxDebuff = 0.5f;

	public AnimationCurve DebuffCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	/// <summary>
	/// Units per second the loss falls each second once the friction stops.
	/// </summary>
	public float RecoveryForce = 100f;
}
