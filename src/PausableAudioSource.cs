/*
 * Pauses and resumes a sibling AudioSource in step with TimeManager pause notifications,
 * registering in Awake and unregistering in OnDestroy.
 */
using UnityEngine;

public class PausableAudioSource : MonoBehaviour
{
    private AudioSource m_source;
	
	private void Awake ()
    {
        TimeManager.AddPauseListener(OnPause);
        m_source = GetComponent<AudioSource>();
	}

    public void PlayPausable()
    {
        // A clip already playing is not restarted.
        if (m_source.isPlaying) { return; }
        m_source.Play();
    }
	
    private void OnPause(bool p_value)
    {
        if(p_value)
        {
            m_source.Pause();
        }
        else
        {
            m_source.UnPause();    
        }
    }

    private void OnDestroy()
    {
        TimeManager.RemovePauseListener(OnPause);
    }
}
