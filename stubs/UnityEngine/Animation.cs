// Stand-in for UnityEngine.Animation: a played clip runs for its length in game time; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private readonly List<AnimationState> m_states = new List<AnimationState>();

        public AnimationState this[string p_name]
        {
            get { return m_states.Find(s => s.name == p_name); }
        }

        public void AddClip(AnimationClip p_clip, string p_name)
        {
            m_states.RemoveAll(s => s.name == p_name);
            m_states.Add(new AnimationState(p_clip, p_name));
        }

        /// <summary>Plays the clip from where its state stands, stopping the others; false when there is no such clip.</summary>
        public bool Play(string p_name)
        {
            AnimationState state = this[p_name];
            if (state == null)
            {
                return false;
            }
            m_states.ForEach(s => s.m_playing = false);
            state.m_playing = true;
            return true;
        }

        public bool IsPlaying(string p_name)
        {
            AnimationState state = this[p_name];
            return state != null && state.m_playing;
        }

        private void Update()
        {
            foreach (AnimationState state in m_states)
            {
                if (!state.m_playing)
                {
                    continue;
                }
                state.time += Time.deltaTime * state.speed;
                if ((state.speed >= 0f && state.time >= state.length) || (state.speed < 0f && state.time <= 0f))
                {
                    state.m_playing = false;
                    state.time = 0f;
                }
            }
        }
    }
}
