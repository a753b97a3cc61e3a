using UnityEngine;

/// <summary>
/// Something a car can run into, with what the contact does to the car: the speed given to a car
/// hit from behind and the lateral force of a side hit.
/// </summary>
public class Collidable : MonoBehaviour
{
	[SerializeField]
	protected float m_speedBoost;

	[SerializeField]
	protected float m_lateralForceOnHit;

	/// <summary>
	/// Whether SpeedBoost replaces the car's speed instead of adding to it.
	/// </summary>
	[SerializeField]
	protected bool m_overrideSpeed;

	/// <summary>
	/// Whether a side contact pushes the car sideways.
	/// </summary>
	[SerializeField]
	protected bool m_lateralImpact = true;

	private Transform m_transform;

	public Transform Transform => m_transform;

	public bool LateralImpact => m_lateralImpact;

	public float SpeedBoost => m_speedBoost;

	public float LateralForce => m_lateralForceOnHit;

	/// <summary>
	/// How many times a car touched this; counted by Collided.
	/// </summary>
	public int Contacts { get; private set; }

	protected virtual void Awake()
	{
		m_transform = transform;
	}

	/// <summary>
	/// A car reports each frame of contact with this.
	/// </summary>
	public virtual void Collided()
	{
		Contacts++;
	}
}
