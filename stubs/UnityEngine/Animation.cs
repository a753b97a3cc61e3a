// Stand-in for UnityEngine.Animation: a played clip runs for its length in game time (looping with WrapMode.Loop); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private readonly List<AnimationState> m_states = new List<AnimationState>();

        /// <summary>The clips the component holds, serialized (so a clone has them); their states are made on first use.</summary>
        [SerializeField]
        private List<AnimationClip> m_clips = new List<AnimationClip>();

        /// <summary>The default clip, played by Play() and, with playAutomatically, when the component is enabled.</summary>
        public AnimationClip clip { get; set; }

        public bool playAutomatically { get; set; } = true;

        public WrapMode wrapMode { get; set; }

        public AnimationCullingType cullingType { get; set; }

        public bool animatePhysics { get; set; }

        public AnimationState this[string p_name]
        {
            get
            {
                AnimationState state = m_states.Find(s => s.name == p_name);
                AnimationClip clip = state == null ? m_clips.Find(c => c.name == p_name) : null;
                if (clip != null)
                {
                    state = new AnimationState(clip, p_name);
                    m_states.Add(state);
                }
                return state;
            }
        }

        public void AddClip(AnimationClip p_clip, string p_name)
        {
            m_states.RemoveAll(s => s.name == p_name);
            m_states.Add(new AnimationState(p_clip, p_name));
            m_clips.RemoveAll(c => c.name == p_name);
            m_clips.Add(p_clip);
        }

        public AnimationClip GetClip(string p_name)
        {
            return this[p_name]?.clip;
        }

        /// <summary>Plays the default clip; false when there is none.</summary>
        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            if (this[clip.name] == null)
            {
                AddClip(clip, clip.name);
            }
            return Play(clip.name);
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

        public bool Play(string p_name, PlayMode p_mode)
        {
            return Play(p_name);
        }

        public void Rewind(string p_name)
        {
            AnimationState state = this[p_name];
            if (state != null)
            {
                state.time = 0f;
            }
        }

        public bool IsPlaying(string p_name)
        {
            AnimationState state = this[p_name];
            return state != null && state.m_playing;
        }

        private void OnEnable()
        {
            if (playAutomatically)
            {
                Play();
            }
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
                bool ended = (state.speed >= 0f && state.time >= state.length) || (state.speed < 0f && state.time <= 0f);
                if (ended && wrapMode == WrapMode.Loop && state.length > 0f)
                {
                    state.time = ((state.time % state.length) + state.length) % state.length;
                }
                else if (ended)
                {
                    state.m_playing = false;
                    state.time = 0f;
                }
            }
        }
    }
}
