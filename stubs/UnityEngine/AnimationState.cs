// Stand-in for UnityEngine.AnimationState: the playing state of one clip.
namespace UnityEngine
{
    public class AnimationState
    {
        internal bool m_playing;

        internal AnimationState(AnimationClip p_clip, string p_name)
        {
            clip = p_clip;
            name = p_name;
        }

        public AnimationClip clip { get; }
        public string name { get; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }

        /// <summary>Blending layer and weight, kept as plain state.</summary>
        public int layer { get; set; }

        public float weight { get; set; }

        public float length
        {
            get { return clip.length; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }
}
