// Stand-in for UnityEngine.Quaternion: rotations.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Rotations as unit quaternions. Inverse is the conjugate, so it and the vector product are
    /// exact only for unit values; for example, AngleAxis(90, up) gives (0, 0.71, 0, 0.71).
    /// </summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float p_x, float p_y, float p_z, float p_w)
        {
            x = p_x;
            y = p_y;
            z = p_z;
            w = p_w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>Rotation by z degrees about z, then x about x, then y about y, as the engine orders them.</summary>
        public static Quaternion Euler(float p_x, float p_y, float p_z)
        {
            return AngleAxis(p_y, Vector3.up) * AngleAxis(p_x, Vector3.right) * AngleAxis(p_z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 p_euler)
        {
            return Euler(p_euler.x, p_euler.y, p_euler.z);
        }

        public static Quaternion AngleAxis(float p_angle, Vector3 p_axis)
        {
            Vector3 axis = p_axis.normalized;
            float half = p_angle * Mathf.Deg2Rad * 0.5f;
            float s = (float)Math.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Inverse(Quaternion p_q)
        {
            return new Quaternion(-p_q.x, -p_q.y, -p_q.z, p_q.w);
        }

        public static Quaternion operator *(Quaternion p_a, Quaternion p_b)
        {
            return new Quaternion(
                p_a.w * p_b.x + p_a.x * p_b.w + p_a.y * p_b.z - p_a.z * p_b.y,
                p_a.w * p_b.y + p_a.y * p_b.w + p_a.z * p_b.x - p_a.x * p_b.z,
                p_a.w * p_b.z + p_a.z * p_b.w + p_a.x * p_b.y - p_a.y * p_b.x,
                p_a.w * p_b.w - p_a.x * p_b.x - p_a.y * p_b.y - p_a.z * p_b.z);
        }

        public static Vector3 operator *(Quaternion p_q, Vector3 p_v)
        {
            Quaternion r = p_q * new Quaternion(p_v.x, p_v.y, p_v.z, 0f) * Inverse(p_q);
            return new Vector3(r.x, r.y, r.z);
        }

        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ", " + w.ToString("0.00") + ")"; }
    }
}
