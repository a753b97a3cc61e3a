using UnityEngine;

/// <summary>
/// Finds a component of type T on or under a parent object, else anywhere in the scene, else adds
/// one.
/// </summary>
public static class ComponentFactory<T> where T : Component
{
    /// <summary>
    /// A missing component is added to the parent's object, or with p_addToParent false (or no
    /// parent) to a new object of its own under the parent, for components that need their own
    /// transform.
    /// </summary>
    public static T Get(Transform p_parent, bool p_addToParent = true)
    {
        T component = null;
        if (p_parent != null)
        {
            component = p_parent.GetComponentInChildren<T>(true);
        }
        if (component == null)
        {
            component = Object.FindObjectOfType<T>();
        }
        if (component != null)
        {
            return component;
        }

        if (p_addToParent && p_parent != null)
        {
            return p_parent.gameObject.AddComponent<T>();
        }
        GameObject holder = new GameObject(typeof(T).Name);
        if (p_parent != null)
        {
            holder.transform.SetParent(p_parent, false);
        }
        return holder.AddComponent<T>();
    }
}
