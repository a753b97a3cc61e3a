/*
 * Sets Unity's global Time.timeScale to the serialized m_timeScale every frame while enabled, so
 * animating that field drives game speed. On disable or destroy it resets the scale to 1 when the
 * matching flag is set.
 */
using UnityEngine;

public class AnimatedTimeScale : MonoBehaviour
{
    [SerializeField]
    private float m_timeScale = 1f;
    [SerializeField]
    private bool m_restoreTSOnDisable = true;
    [SerializeField]
    private bool m_restoreTSOnDestroy = true;
    
    private void OnDisable()
    {
        if (m_restoreTSOnDisable)
        {
            Time.timeScale = 1f;
        }
    }

    private void Update()
    {
        if (Time.timeScale != m_timeScale)
        {
            Time.timeScale = m_timeScale;
        }
    }

    private void OnDestroy()
    {
        if (m_restoreTSOnDestroy)
        {
            Time.timeScale = 1f;
        }
    }
}
