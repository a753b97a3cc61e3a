// Stand-in for UnityEngine.BoxCollider: a box collider, its centre and size in the object's space (rotation is not applied to the box).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, LossyScale())); }
        }
    }
}
