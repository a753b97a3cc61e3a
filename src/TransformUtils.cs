using UnityEngine;

/// <summary>
/// Helpers over a transform hierarchy.
/// </summary>
public static class TransformUtils
{
    /// <summary>
    /// Puts the transform and everything under it on the layer.
    /// </summary>
    public static void ChangeLayersRecursively(Transform p_transform, int p_layer)
    {
        p_transform.gameObject.layer = p_layer;
        for (int i = 0; i < p_transform.childCount; i++)
        {
            ChangeLayersRecursively(p_transform.GetChild(i), p_layer);
        }
    }

    /// <summary>
    /// The names of the transform and up to p_depth - 1 of its parents, root side first, joined
    /// with '/'.
    /// </summary>
    public static string GetHierarchyNames(Transform p_transform, int p_depth)
    {
        string names = p_transform.name;
        Transform parent = p_transform.parent;
        for (int i = 1; i < p_depth && parent != null; i++)
        {
            names = parent.name + "/" + names;
            parent = parent.parent;
        }
        return names;
    }
}
