using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bakes the track's nodes, the active children under the curve parent in name order, into a
/// closed Catmull-Rom loop sampled m_samplesPerSegment times between each pair of nodes.
/// </summary>
public class MaxCurveBaker : MonoBehaviour, ICurveBaker
{
    [SerializeField]
    private int m_samplesPerSegment = 8;

    private List<Vector3> m_bakedPoints = new List<Vector3>();

    public BakedCurve Bake(Transform p_curveParent)
    {
        List<Transform> nodes = new List<Transform>(p_curveParent.GetComponentsInChildren<Transform>());
        nodes.Remove(p_curveParent);
        nodes.Sort((a, b) => a.name.CompareTo(b.name));

        m_bakedPoints = new List<Vector3>();
        int count = nodes.Count;
        for (int i = 0; i < count; ++i)
        {
            Vector3 p0 = nodes[(i - 1 + count) % count].position;
            Vector3 p1 = nodes[i].position;
            Vector3 p2 = nodes[(i + 1) % count].position;
            Vector3 p3 = nodes[(i + 2) % count].position;
            for (int s = 0; s < m_samplesPerSegment; ++s)
            {
                m_bakedPoints.Add(CatmullRom(p0, p1, p2, p3, (float)s / m_samplesPerSegment));
            }
        }

        return new BakedCurve(m_bakedPoints);
    }

    public List<Vector3> GetBakedPoints()
    {
        return m_bakedPoints;
    }

    /// <summary>
    /// The point at p_t between p1 (0) and p2 (1) on the curve through the four points.
    /// </summary>
    private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float p_t)
    {
        float t2 = p_t * p_t;
        float t3 = t2 * p_t;
        return (p1 * 2f + (p2 - p0) * p_t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2 + (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f;
    }
}
