using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A closed loop of baked points, evaluated by distance: a percentage is a share of the loop's
/// length, measured from the first point, and wraps past 1 back to 0.
/// </summary>
public class BakedCurve
{
    private readonly List<Vector3> m_points;
    /// <summary>
    /// Distance from the first point to each point; one entry more than the points, the last being
    /// the whole loop back to the first point.
    /// </summary>
    private readonly float[] m_distances;

    public float Length { get { return m_distances[m_distances.Length - 1]; } }

    public BakedCurve(List<Vector3> p_points)
    {
        m_points = p_points;
        m_distances = new float[p_points.Count + 1];
        for (int i = 1; i <= p_points.Count; ++i)
        {
            m_distances[i] = m_distances[i - 1] + Vector3.Distance(p_points[i - 1], p_points[i % p_points.Count]);
        }
    }

    public Vector3 GetPointAtPercent(float p_percent)
    {
        float t;
        int segment = FindSegment(p_percent, out t);
        Vector3 start = m_points[segment];
        return start + (m_points[(segment + 1) % m_points.Count] - start) * t;
    }

    /// <summary>
    /// The unit direction of the loop at the percentage.
    /// </summary>
    public Vector3 GetTangentAtPercent(float p_percent)
    {
        float t;
        int segment = FindSegment(p_percent, out t);
        return (m_points[(segment + 1) % m_points.Count] - m_points[segment]).normalized;
    }

    /// <summary>
    /// The segment holding the percentage and how far along it the percentage lies, 0 to 1.
    /// </summary>
    private int FindSegment(float p_percent, out float p_t)
    {
        float distance = Wrap(p_percent) * Length;
        int low = 0;
        int high = m_points.Count - 1;
        while (low < high)
        {
            int middle = (low + high + 1) / 2;
            if (m_distances[middle] <= distance)
            {
                low = middle;
            }
            else
            {
                high = middle - 1;
            }
        }
        float segmentLength = m_distances[low + 1] - m_distances[low];
        p_t = segmentLength > 0f ? (distance - m_distances[low]) / segmentLength : 0f;
        return low;
    }

    /// <summary>
    /// Brings any percentage into 0 (included) to 1 (excluded).
    /// </summary>
    public static float Wrap(float p_percent)
    {
        return p_percent - Mathf.FloorToInt(p_percent);
    }
}
