using UnityEngine;

/// <summary>
/// Spawn and recycle through the race's prop pool.
/// </summary>
public static class ObjectPoolExtensions
{
    public static GameObject Spawn(this GameObject p_prefab, Transform p_parent, Vector3 p_position)
    {
        return RRApplication.Instance.PropPool.Spawn(p_prefab, p_parent, p_position);
    }

    public static void Recycle(this GameObject p_object)
    {
        RRApplication.Instance.PropPool.Recycle(p_object);
    }
}
