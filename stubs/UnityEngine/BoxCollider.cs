// Stand-in for UnityEngine.BoxCollider: a box collider, its centre and size in the object's space (rotation is not applied to the box).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        /// <summary>Fields, so that a copy made by Instantiate keeps the box.</summary>
        public Vector3 center;

        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, LossyScale())); }
        }
    }
}
