// Stand-in for UnityEngine.Object: names, destroyed objects that compare equal to null, Destroy at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Gives objects names and engine-style null: once m_destroyed is set, the object tests false
    /// and compares equal to null, though the reference remains. Destroy, cloning and the finders
    /// all go through Engine, and the finders skip inactive objects.
    /// </summary>
    public class Object
    {
        internal bool m_destroyed;
        private string m_name;

        public string name
        {
            get { return m_name ?? string.Empty; }
            set { m_name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static implicit operator bool(Object p_object)
        {
            return !ReferenceEquals(p_object, null) && !p_object.m_destroyed;
        }

        public static bool operator ==(Object p_a, Object p_b)
        {
            bool aNull = !p_a;
            bool bNull = !p_b;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(p_a, p_b);
        }

        public static bool operator !=(Object p_a, Object p_b)
        {
            return !(p_a == p_b);
        }

        public override bool Equals(object p_other)
        {
            return p_other is Object o ? this == o : p_other == null && !this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>Destroyed at the end of the current frame, as the engine does.</summary>
        public static void Destroy(Object p_object)
        {
            if (p_object)
            {
                Engine.QueueDestroy(p_object);
            }
        }

        public static void DestroyImmediate(Object p_object)
        {
            if (p_object)
            {
                Engine.DestroyNow(p_object);
            }
        }

        public static void DontDestroyOnLoad(Object p_object)
        {
            GameObject go = p_object as GameObject ?? (p_object as Component)?.gameObject;
            if (go)
            {
                go.transform.root.gameObject.m_keptOnLoad = true;
            }
        }

        public static T Instantiate<T>(T p_original) where T : Object
        {
            return (T)Engine.Clone(p_original, null);
        }

        public static T Instantiate<T>(T p_original, Transform p_parent) where T : Object
        {
            return (T)Engine.Clone(p_original, p_parent);
        }

        public static T Instantiate<T>(T p_original, Transform p_parent, bool p_instantiateInWorldSpace) where T : Object
        {
            return (T)Engine.Clone(p_original, p_parent, p_instantiateInWorldSpace);
        }

        public static T Instantiate<T>(T p_original, Vector3 p_position, Quaternion p_rotation) where T : Object
        {
            T clone = (T)Engine.Clone(p_original, null);
            Transform t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
            if (t != null)
            {
                t.position = p_position;
                t.rotation = p_rotation;
            }
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type p_type)
        {
            return FindObjectsOfType(p_type).FirstOrDefault();
        }

        public static Object[] FindObjectsOfType(Type p_type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.HierarchyOrder())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (p_type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                found.AddRange(go.m_components.Where(c => c && p_type.IsInstanceOfType(c)));
            }
            return found.ToArray();
        }
    }
}
