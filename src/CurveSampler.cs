using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Samples the part of the track in view, from the position on its object to m_viewPercentage of a
/// lap ahead, into nodes in track space (z ahead of the reference node, x to its right), and hands
/// them to the track and the visible span to the race data.
/// </summary>
[RequireComponent(typeof(CurvePosition))]
public class CurveSampler : MonoBehaviour
{
    [SerializeField]
    private int m_nodeCount = 32;

    [SerializeField]
    private float m_viewPercentage = 0.1f;

    [SerializeField]
    private float m_referenceNodePercentage = 0.005f;

    private CurvePosition m_curvePosition;
    private List<Vector3> m_nodePositions;

    public bool IsActive { get; set; }

    /// <summary>
    /// Share of a lap between the start of the view and the reference node, where the player's car
    /// is.
    /// </summary>
    public float ReferenceNodePercentage { get { return m_referenceNodePercentage; } }

    public float StartPercent { get; private set; }
    public float EndPercent { get; private set; }

    private void Awake()
    {
        m_curvePosition = GetComponent<CurvePosition>();
        m_curvePosition.ReferenceOffset = m_referenceNodePercentage;
        m_nodePositions = new List<Vector3>(m_nodeCount);
    }

    private void LateUpdate()
    {
        if (!IsActive || !m_curvePosition.IsInitialized)
        {
            return;
        }

        StartPercent = m_curvePosition.GetCurrentPercent();
        EndPercent = BakedCurve.Wrap(StartPercent + m_viewPercentage);

        // The track's frame: origin at the reference node, z along the curve there.
        Vector3 origin = m_curvePosition.GetPointAtCurvePercentOffset(m_referenceNodePercentage);
        Vector3 forward = m_curvePosition.GetTangentAtCurvePercentOffset(m_referenceNodePercentage);
        Vector3 flatForward = new Vector3(forward.x, 0f, forward.z).normalized;
        float cos = flatForward.z;
        float sin = flatForward.x;

        m_nodePositions.Clear();
        for (int i = 0; i < m_nodeCount; ++i)
        {
            Vector3 offset = m_curvePosition.GetPointAtCurvePercentOffset(m_viewPercentage * i / (m_nodeCount - 1)) - origin;
            m_nodePositions.Add(new Vector3(offset.x * cos - offset.z * sin, offset.y, offset.x * sin + offset.z * cos));
        }

        RRApplication.Instance.Track.SetAllNodePositions(m_nodePositions);
        RRApplication.Instance.RaceDataManager.HandleTrackPositionChange(StartPercent, EndPercent);
    }
}
