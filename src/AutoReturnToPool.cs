/*
 * Counts m_returnTime down from each enable using TimeManager.deltaTime, then recycles the object
 * to its pool and deactivates it.
 */
using UnityEngine;

public class AutoReturnToPool : MonoBehaviour
{
	[SerializeField]
	private float m_returnTime;
	private float m_timer;

	private void OnEnable()
	{
		m_timer = m_returnTime;
	}

	private void Update()
	{
		m_timer -= TimeManager.deltaTime;

		if (m_timer < 0f)
		{
			ObjectPoolExtensions.Recycle(gameObject);
			gameObject.SetActive(false);
		}
	}
}
