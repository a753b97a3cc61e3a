// Stand-in for UnityEngine.Collider: a volume with bounds; each frame, overlapping pairs with a trigger among them raise OnTriggerEnter/Stay/Exit on both objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        private static readonly HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();
        private static int s_nextId;
        private readonly int m_id = ++s_nextId;

        public bool enabled { get; set; } = true;

        /// <summary>A field, so that a copy made by Instantiate keeps it.</summary>
        public bool isTrigger;

        /// <summary>The world box the collider takes up; a point at the object's position for a bare collider.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        /// <summary>The product of the local scales up to the root.</summary>
        internal Vector3 LossyScale()
        {
            Vector3 scale = Vector3.one;
            for (Transform t = transform; t != null; t = t.parent)
            {
                scale = Vector3.Scale(scale, t.localScale);
            }
            return scale;
        }

        /// <summary>Sends Enter to pairs that began overlapping, Stay to those still overlapping and Exit to those that stopped.</summary>
        internal static void Step()
        {
            List<Collider> live = Engine.HierarchyOrder().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.m_components.OfType<Collider>()).Where(c => c && c.enabled).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                    {
                        now.Add(a.m_id < b.m_id ? (a, b) : (b, a));
                    }
                }
            }
            foreach ((Collider, Collider) pair in s_touching.Where(p => !now.Contains(p)).ToList())
            {
                Raise(pair, "OnTriggerExit");
            }
            foreach ((Collider, Collider) pair in now)
            {
                Raise(pair, s_touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            s_touching.Clear();
            s_touching.UnionWith(now);
        }

        private static void Raise((Collider, Collider) p_pair, string p_message)
        {
            Send(p_pair.Item1, p_pair.Item2, p_message);
            Send(p_pair.Item2, p_pair.Item1, p_message);
        }

        private static void Send(Collider p_to, Collider p_other, string p_message)
        {
            if (!p_to || !p_other)
            {
                return;
            }
            foreach (Component component in p_to.gameObject.m_components.ToArray())
            {
                if (component)
                {
                    Engine.Send(component, p_message, p_other);
                }
            }
        }

        internal static void Reset()
        {
            s_touching.Clear();
        }
    }
}
