/*
 * When the app is paused during a race that has not finished, this fires the click entries of the
 * EventTrigger on this object so that its wired pause action runs. Resuming does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EventTrigger))]
public class AutoPauseComponent : MonoBehaviour
{
    private EventTrigger m_eventTrigger;
    private bool m_initialized;

    private void Awake()
    {
        m_eventTrigger = GetComponent<EventTrigger>();
    }

    private void OnApplicationPause(bool p_paused)
    {
        bool pauseCheck = p_paused && RRApplication.Instance.Initialized && !RRApplication.Instance.Game.HasGameFinished;
        if (pauseCheck)
        {
            m_eventTrigger.OnPointerClick(null);
        }
    }
}
