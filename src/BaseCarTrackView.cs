using UnityEngine;

/// <summary>
/// A car on the track as the scene holds it, in track space: x is the car's lateral offset and z
/// its distance ahead of the player. It carries the car's collider, collidable, tyre listener and
/// animations, and hands contacts to its car.
/// </summary>
public abstract class BaseCarTrackView : MonoBehaviour, ICarTrackView
{
	[SerializeField]
	protected float m_width = 2f;

	[SerializeField]
	protected float m_length = 4.5f;

	private Vector3 m_lastFramePosition;

	private Bounds m_lastFrameBounds;

	private CarCollidable m_collidable;

	private TireBoundsListener m_tireListener;

	private CarAnimationController m_animController;

	protected GameObject m_model;

	public float Width => m_width;

	public float Length => m_length;

	public Bounds Bounds => new Bounds(transform.position, new Vector3(m_width, 1f, m_length));

	public Bounds LastFrameBounds => m_lastFrameBounds;

	public BaseCar Controller { get; set; }

	public float LateralOffset { get; set; }

	public Transform CarTransform => transform;

	public CarCollidable ModelCollidable => m_collidable;

	public Vector3 LastFramePosition => m_lastFramePosition;

	public TireBoundsListener TireListener => m_tireListener;

	public CarAnimationController AnimController => m_animController;

	protected virtual void Awake()
	{
		m_tireListener = GetComponent<TireBoundsListener>() ?? gameObject.AddComponent<TireBoundsListener>();
		m_animController = GetComponent<CarAnimationController>() ?? gameObject.AddComponent<CarAnimationController>();
		if (GetComponent<Collider>() == null)
		{
			BoxCollider box = gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(m_width, 1f, m_length);
		}
		m_collidable = GetComponent<CarCollidable>() ?? gameObject.AddComponent<CarCollidable>();
		m_lastFramePosition = transform.position;
		m_lastFrameBounds = Bounds;
	}

	protected virtual void Start()
	{
		m_collidable.Initialize(this);
	}

	/// <summary>
	/// Moves the car to its place of this frame, keeping the last one, and checks its tyres.
	/// </summary>
	public void Place(Vector3 p_position)
	{
		m_lastFramePosition = transform.position;
		m_lastFrameBounds = Bounds;
		transform.position = p_position;
		LateralOffset = p_position.x;
		m_tireListener.UpdateBounds(LateralOffset, m_width);
	}

	public virtual void InitializeModel(GameObject p_modelPrefab)
	{
		if (m_model != null)
		{
			Destroy(m_model);
		}
		m_model = null;
		if (p_modelPrefab != null)
		{
			m_model = Instantiate(p_modelPrefab);
			m_model.transform.SetParent(transform, false);
		}
		m_animController.SetModel(m_model);
	}

	public void ApplyLateralImpact(float p_force, float p_sign)
	{
		if (Controller != null)
		{
			Controller.ApplyLateralImpact(p_force, p_sign);
		}
	}

	/// <summary>
	/// The turn, the brake light and the nitro are only drawn; nothing of them is kept.
	/// </summary>
	public void SetTurningDirection(float p_direction)
	{
	}

	public void SetBrakeLightOn(bool p_state)
	{
	}

	public virtual void SetNitroOn(bool p_on)
	{
	}

	/// <summary>
	/// The smoke is only drawn; nothing of it is kept.
	/// </summary>
	public void PlayNitroSmoke()
	{
	}

	/// <summary>
	/// Whether a contact with this collider counts for this car.
	/// </summary>
	protected virtual bool ReactsTo(Collider p_other)
	{
		return Controller != null && Controller.IsActive;
	}

	private void OnTriggerEnter(Collider p_other)
	{
		if (ReactsTo(p_other))
		{
			Controller.Collided(p_other);
		}
	}

	private void OnTriggerStay(Collider p_other)
	{
		if (ReactsTo(p_other))
		{
			Controller.CollidedStay(p_other);
		}
	}

	private void OnTriggerExit(Collider p_other)
	{
		if (ReactsTo(p_other))
		{
			Controller.CollidedExit(p_other);
		}
	}
}
