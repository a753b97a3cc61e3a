// Stand-in for UnityEngine.Transform: the hierarchy, positions, rotations and scales.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Scale is not compounded through ancestors here: a child's world place uses only its parent's
    /// localScale, while Unity applies every ancestor's scale.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        private Transform m_parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform p_parent, bool p_worldPositionStays = true)
        {
            if (ReferenceEquals(p_parent, m_parent))
            {
                return;
            }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            m_parent?.m_children.Remove(this);
            m_parent = p_parent;
            m_parent?.m_children.Add(this);
            // Only position and rotation are kept when the world position stays; localScale is
            // left as it was, whereas Unity also adjusts it to keep the world scale.
            if (p_worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                Engine.ActiveChanged(gameObject, !wasActive);
            }
        }

        /// <summary>Takes the place of the object's old Transform (a RectTransform added to an object), with its hierarchy and local values.</summary>
        internal void TakeOver(Transform p_old)
        {
            localPosition = p_old.localPosition;
            localRotation = p_old.localRotation;
            localScale = p_old.localScale;
            m_parent = p_old.m_parent;
            if (m_parent != null)
            {
                m_parent.m_children[m_parent.m_children.IndexOf(p_old)] = this;
            }
            m_children.AddRange(p_old.m_children);
            m_children.ForEach(c => c.m_parent = this);
            p_old.m_children.Clear();
            p_old.m_destroyed = true;
        }

        public Transform root
        {
            get { return m_parent == null ? this : m_parent.root; }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int p_index)
        {
            return m_children[p_index];
        }

        public int GetSiblingIndex()
        {
            return m_parent == null ? Engine.Roots().ToList().IndexOf(gameObject) : m_parent.m_children.IndexOf(this);
        }

        public void SetAsFirstSibling()
        {
            // A root object keeps its place among the scene's roots here, while Unity moves it to
            // the front of them.
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Insert(0, this);
            }
        }

        /// <summary>Unparents every child, keeping their world places.</summary>
        public void DetachChildren()
        {
            foreach (Transform child in m_children.ToArray())
            {
                child.SetParent(null);
            }
        }

        /// <summary>A descendant by name or by a path of names ("a/b").</summary>
        public Transform Find(string p_path)
        {
            Transform current = this;
            foreach (string part in p_path.Split('/'))
            {
                current = current.m_children.Find(c => c.gameObject.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 TransformPoint(Vector3 p_point)
        {
            Vector3 scaled = Vector3.Scale(p_point, localScale);
            return position + rotation * scaled;
        }

        public Vector3 InverseTransformPoint(Vector3 p_point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p_point - position);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }
    }
}
