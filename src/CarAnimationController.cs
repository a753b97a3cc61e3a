using UnityEngine;

/// <summary>
/// Plays the animations of a car's model, found on the model once it is set.
/// </summary>
public class CarAnimationController : MonoBehaviour
{
	private Animation m_animation;

	public void SetModel(GameObject p_model)
	{
		m_animation = (p_model != null) ? p_model.GetComponentInChildren<Animation>() : null;
	}

	/// <summary>
	/// Starts the animation from its beginning, cutting off the one playing.
	/// </summary>
	public void OverridePlay(ECarAnimation p_animation)
	{
		if (m_animation != null)
		{
			m_animation.enabled = true;
			m_animation.RewindAndPlay(p_animation.ToString());
		}
	}

	/// <summary>
	/// Freezes the model's animations, as at the end of a race.
	/// </summary>
	public void StopAll()
	{
		if (m_animation != null)
		{
			m_animation.enabled = false;
		}
	}
}
