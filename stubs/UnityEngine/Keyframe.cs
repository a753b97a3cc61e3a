// Stand-in for UnityEngine.Keyframe: a key of an AnimationCurve, its time, value and tangents.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float p_time, float p_value, float p_inTangent, float p_outTangent)
        {
            time = p_time;
            value = p_value;
            inTangent = p_inTangent;
            outTangent = p_outTangent;
        }
    }
}
