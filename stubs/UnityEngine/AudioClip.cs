// Stand-in for UnityEngine.AudioClip: a named sound with a length, no samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>The stand-in's way to make a clip of a length (the engine reads it from the sound file).</summary>
        internal AudioClip(string p_name, float p_length)
        {
            name = p_name;
            length = p_length;
        }

        public float length { get; }
    }
}
