using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps copies of prefabs for reuse: a spawned copy is taken from the pool or made, and a recycled
/// one is put away inactive under this object until the next spawn of its prefab.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    private Dictionary<GameObject, List<GameObject>> m_pooledObjects = new Dictionary<GameObject, List<GameObject>>();
    /// <summary>
    /// The prefab of each copy out of the pool.
    /// </summary>
    private Dictionary<GameObject, GameObject> m_spawnedObjects = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// An active copy of the prefab under p_parent at the world position p_position.
    /// </summary>
    public GameObject Spawn(GameObject p_prefab, Transform p_parent, Vector3 p_position)
    {
        GameObject copy = null;
        List<GameObject> pooled;
        if (m_pooledObjects.TryGetValue(p_prefab, out pooled))
        {
            // Copies destroyed while pooled, for example with their parent, are skipped.
            while (copy == null && pooled.Count > 0)
            {
                copy = pooled[pooled.Count - 1];
                pooled.RemoveAt(pooled.Count - 1);
            }
        }
        if (copy == null)
        {
            copy = Instantiate(p_prefab);
        }

        copy.transform.SetParent(p_parent, false);
        copy.transform.position = p_position;
        copy.SetActive(true);
        m_spawnedObjects[copy] = p_prefab;
        return copy;
    }

    /// <summary>
    /// Puts a spawned copy back in the pool; an object not spawned here, or already back, is left
    /// alone.
    /// </summary>
    public void Recycle(GameObject p_object)
    {
        GameObject prefab;
        if (!m_spawnedObjects.TryGetValue(p_object, out prefab))
        {
            return;
        }
        m_spawnedObjects.Remove(p_object);

        List<GameObject> pooled;
        if (!m_pooledObjects.TryGetValue(prefab, out pooled))
        {
            pooled = new List<GameObject>();
            m_pooledObjects[prefab] = pooled;
        }
        pooled.Add(p_object);
        p_object.SetActive(false);
        p_object.transform.SetParent(transform, false);
    }
}
