// Stand-in for UnityEngine.AudioSource: a played clip runs for its length in game time; nothing is heard.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float m_time;
        private bool m_paused;

        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            m_time = 0f;
            m_paused = false;
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
            m_paused = false;
        }

        public void Pause()
        {
            m_paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = m_paused;
            m_paused = false;
        }

        private void Update()
        {
            if (isPlaying)
            {
                // Here the clip advances by Time.deltaTime; Unity's audio keeps its own clock.
                m_time += Time.deltaTime;
                isPlaying = m_time < clip.length;
            }
        }
    }
}
