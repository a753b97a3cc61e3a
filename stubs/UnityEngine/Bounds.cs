// Stand-in for UnityEngine.Bounds: an axis-aligned box by its centre and size.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 p_center, Vector3 p_size)
        {
            center = p_center;
            size = p_size;
        }

        public Vector3 extents
        {
            get { return size * 0.5f; }
        }

        public Vector3 min
        {
            get { return center - extents; }
        }

        public Vector3 max
        {
            get { return center + extents; }
        }

        /// <summary>The boxes overlap or touch.</summary>
        public bool Intersects(Bounds p_other)
        {
            Vector3 a0 = min, a1 = max, b0 = p_other.min, b1 = p_other.max;
            return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
        }
    }
}
