// Stand-in for UnityEngine.AnimationClip: a named clip with a length, no curves.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>The stand-in's way to give a clip its length (the engine reads it from the curves).</summary>
        public AnimationClip(string p_name, float p_length)
        {
            name = p_name;
            length = p_length;
        }

        public float length { get; private set; }
    }
}
