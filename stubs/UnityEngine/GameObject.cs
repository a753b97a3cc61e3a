// Stand-in for UnityEngine.GameObject: components, active state, lookup by name or path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_keptOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string p_name, params Type[] p_components)
        {
            name = p_name;
            Engine.Register(this);
            AddComponent<Transform>();
            foreach (Type type in p_components)
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for any other
        /// value.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return m_activeSelf && !m_destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            if (wasActive != activeInHierarchy)
            {
                Engine.ActiveChanged(this, !wasActive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type p_type)
        {
            if (typeof(Transform).IsAssignableFrom(p_type) && m_components.Count > 0)
            {
                if (!p_type.IsInstanceOfType(transform))
                {
                    Transform replacement = (Transform)Activator.CreateInstance(p_type, true);
                    replacement.Attach(this);
                    replacement.TakeOver(transform);
                    m_components[0] = replacement;
                }
                return transform;
            }
            foreach (RequireComponent required in p_type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(p_type, true);
            SerializedFields.InitializeEmpty(component);
            component.Attach(this);
            m_components.Add(component);
            Engine.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type p_type)
        {
            return m_components.FirstOrDefault(c => c && p_type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return m_components.Where(c => c && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool p_includeInactive = false)
        {
            return GetComponentsInChildren<T>(p_includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool p_includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(transform, p_includeInactive, found);
            return found.ToArray();
        }

        /// <summary>Fills the list (emptied first) with the components of the object and its descendants.</summary>
        public void GetComponentsInChildren<T>(bool p_includeInactive, List<T> p_result)
        {
            p_result.Clear();
            p_result.AddRange(GetComponentsInChildren<T>(p_includeInactive));
        }

        /// <summary>An active object by name, or by a path from a root ("Canvas/Menu").</summary>
        public static GameObject Find(string p_name)
        {
            if (p_name.Contains("/"))
            {
                return StandIn.Player.Find(p_name);
            }
            return Engine.HierarchyOrder().FirstOrDefault(g => g.activeInHierarchy && g.name == p_name);
        }

        private static void Collect<T>(Transform p_transform, bool p_includeInactive, List<T> p_found)
        {
            if (!p_includeInactive && !p_transform.gameObject.activeInHierarchy)
            {
                return;
            }
            p_found.AddRange(p_transform.gameObject.GetComponents<T>());
            foreach (Transform child in p_transform.m_children)
            {
                Collect(child, p_includeInactive, p_found);
            }
        }
    }
}
