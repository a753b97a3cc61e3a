// Stand-in for UnityEngine.AnimationCurve: keyframes with tangents, evaluated as the engine does (cubic Hermite between keys, clamped outside them).
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        /// <summary>The keys in time order, as a curve asset holds them.</summary>
        [SerializeField]
        private Keyframe[] m_Curve = new Keyframe[0];

        /// <summary>A straight line from (start, value) to (end, value).</summary>
        public static AnimationCurve Linear(float p_timeStart, float p_valueStart, float p_timeEnd, float p_valueEnd)
        {
            float tangent = p_timeEnd == p_timeStart ? 0f : (p_valueEnd - p_valueStart) / (p_timeEnd - p_timeStart);
            return new AnimationCurve { m_Curve = new[] { new Keyframe(p_timeStart, p_valueStart, 0f, tangent), new Keyframe(p_timeEnd, p_valueEnd, tangent, 0f) } };
        }

        /// <summary>The value at a time: 0 with no keys, the end keys' values outside them, else the Hermite segment between the two keys around it.</summary>
        public float Evaluate(float p_time)
        {
            Keyframe[] k = m_Curve;
            if (k.Length == 0)
            {
                return 0f;
            }
            if (k.Length == 1 || p_time <= k[0].time)
            {
                return k[0].value;
            }
            if (p_time >= k[k.Length - 1].time)
            {
                return k[k.Length - 1].value;
            }
            int i = 0;
            while (p_time > k[i + 1].time)
            {
                i++;
            }
            Keyframe a = k[i];
            Keyframe b = k[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f)
            {
                return b.value;
            }
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
            {
                return a.value;
            }
            float t = (p_time - a.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
                + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
    }
}
