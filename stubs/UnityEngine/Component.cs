// Stand-in for UnityEngine.Component: a part of a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject m_gameObject;

        internal void Attach(GameObject p_gameObject)
        {
            m_gameObject = p_gameObject;
            // The name is copied once, here; in Unity a component's name is always its
            // GameObject's name.
            name = p_gameObject.name;
        }

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool p_includeInactive = false)
        {
            return m_gameObject.GetComponentInChildren<T>(p_includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool p_includeInactive = false)
        {
            return m_gameObject.GetComponentsInChildren<T>(p_includeInactive);
        }

        public void GetComponentsInChildren<T>(bool p_includeInactive, System.Collections.Generic.List<T> p_result)
        {
            m_gameObject.GetComponentsInChildren(p_includeInactive, p_result);
        }
    }
}
