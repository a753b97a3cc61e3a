using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The road in view, in track space under this object: the nodes sampled by the reference sampler,
/// and the props standing on them.
/// </summary>
public class TrackManager : MonoBehaviour, ITrackNodeSetter
{
    [SerializeField]
    private FrictionDebuffData m_baseTerrainFrictionData = new FrictionDebuffData();

    private List<Vector3> m_nodePositions = new List<Vector3>();
    private List<PropData> m_activeProps = new List<PropData>();
    private List<GameObject> m_activePropObjects = new List<GameObject>();

    public FrictionDebuffData BaseTerrainFrictionData { get { return m_baseTerrainFrictionData; } }

    public CurveSampler ReferenceSampler { get; set; }

    /// <summary>
    /// Share of a lap between the start of the view and the player's car.
    /// </summary>
    public float TrackPlayerOffset { get; set; }

    public void SetAllNodePositions(List<Vector3> p_nodePositions)
    {
        m_nodePositions.Clear();
        m_nodePositions.AddRange(p_nodePositions);
    }

    /// <summary>
    /// The road texture's scroll is only drawn; nothing of it is kept.
    /// </summary>
    public void SetViewOffset(float p_speed)
    {
    }

    /// <summary>
    /// Where the next road texture begins is only drawn; nothing of it is kept.
    /// </summary>
    public void SetTransitionOffsetPercentage(float p_offset)
    {
    }

    /// <summary>
    /// Takes the prop's object from the pool and stands it on the road at the prop's place in view.
    /// </summary>
    public void ActivateProp(PropData p_prop)
    {
        if (p_prop.Prefab == null)
        {
            return;
        }
        GameObject prop = p_prop.Prefab.Spawn(transform, transform.TransformPoint(GetTrackPosition(p_prop.TrackPercentage, p_prop.LateralOffset)));
        m_activeProps.Add(p_prop);
        m_activePropObjects.Add(prop);
    }

    /// <summary>
    /// Moves the props along with the view and sends those left behind it back to the pool.
    /// </summary>
    private void LateUpdate()
    {
        if (ReferenceSampler == null)
        {
            return;
        }

        for (int i = m_activeProps.Count - 1; i >= 0; --i)
        {
            PropData prop = m_activeProps[i];
            GameObject propObject = m_activePropObjects[i];
            // A prop taken away on the road, such as a collected coin, goes back to the pool too.
            if (propObject == null || !propObject.activeSelf || !PercentageUtils.IsInBetween(prop.SplinePercentage, ReferenceSampler.StartPercent, ReferenceSampler.EndPercent))
            {
                if (propObject != null)
                {
                    propObject.Recycle();
                }
                m_activeProps.RemoveAt(i);
                m_activePropObjects.RemoveAt(i);
                continue;
            }
            prop.TrackPercentage = PercentageUtils.GetRelativePercentage(prop.SplinePercentage, ReferenceSampler.StartPercent, ReferenceSampler.EndPercent);
            propObject.transform.localPosition = GetTrackPosition(prop.TrackPercentage, prop.LateralOffset);
        }
    }

    /// <summary>
    /// The point on the road at p_percentage of the view, moved p_lateralOffset to the right.
    /// </summary>
    private Vector3 GetTrackPosition(float p_percentage, float p_lateralOffset)
    {
        Vector3 position = Vector3.zero;
        if (m_nodePositions.Count > 0)
        {
            int last = m_nodePositions.Count - 1;
            float index = Mathf.Clamp01(p_percentage) * last;
            int node = Mathf.Min(Mathf.FloorToInt(index), Mathf.Max(last - 1, 0));
            Vector3 next = m_nodePositions[Mathf.Min(node + 1, last)];
            position = m_nodePositions[node] + (next - m_nodePositions[node]) * (index - node);
        }
        return position + new Vector3(p_lateralOffset, 0f, 0f);
    }
}
