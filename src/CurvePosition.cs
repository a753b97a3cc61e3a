using System;
using UnityEngine;

/// <summary>
/// A car's place on the baked track curve. Each frame it moves along the curve by its reference
/// car's speed and counts the laps, which start at the finish line.
/// </summary>
public class CurvePosition : MonoBehaviour, ICurveEvaluator
{
    public Action<int> onLapChange;

    private BakedCurve m_curve;
    private float m_percent;
    private float m_travelled;
    private int m_lap;
    private GameObject m_minimapIcon;

    public BaseCar ReferenceCar { get; set; }

    public bool IsInitialized { get { return m_curve != null && ReferenceCar != null; } }

    /// <summary>
    /// Laps travelled from the finish line; negative on the grid behind it, 1.5 halfway through the
    /// second lap.
    /// </summary>
    public float TravelledPercentage { get { return m_travelled; } }

    /// <summary>
    /// How far ahead of this position, as a share of the lap, the car itself is; the player's
    /// position marks the start of the track in view and its car sits this far ahead.
    /// </summary>
    internal float ReferenceOffset { get; set; }

    /// <summary>
    /// Places this position at p_percent of the lap on the last baked curve, on lap 1, with the
    /// car's icon for the minimap, which shows the track from above.
    /// </summary>
    public void Initialize(float p_percent, GameObject p_minimapPrefab)
    {
        m_curve = RRApplication.Instance.Spline.LastBakedCurve;
        m_percent = BakedCurve.Wrap(p_percent);

        // The grid lies just behind the finish line, so a place past the middle of the lap counts
        // as before the line.
        m_travelled = BakedCurve.Wrap(m_percent + ReferenceOffset - RRApplication.Instance.RaceDataManager.RaceStartingPosition);
        if (m_travelled > 0.5f)
        {
            m_travelled -= 1f;
        }
        m_lap = 1;

        if (p_minimapPrefab != null)
        {
            m_minimapIcon = Instantiate(p_minimapPrefab);
        }
        UpdateMinimapIcon();
    }

    private void Update()
    {
        if (!IsInitialized)
        {
            return;
        }

        float delta = ReferenceCar.CurrentSpeed * TimeManager.deltaTime / m_curve.Length;
        m_percent = BakedCurve.Wrap(m_percent + delta);
        m_travelled += delta;
        UpdateMinimapIcon();

        // Lap n runs while n - 1 to n whole laps have been travelled past the line.
        int lap = Mathf.FloorToInt(m_travelled) + 1;
        if (lap > m_lap)
        {
            m_lap = lap;
            onLapChange.SafeCall(m_lap);
        }
    }

    /// <summary>
    /// Puts the minimap icon where the car is on the curve.
    /// </summary>
    private void UpdateMinimapIcon()
    {
        if (m_minimapIcon != null)
        {
            m_minimapIcon.transform.position = m_curve.GetPointAtPercent(m_percent + ReferenceOffset);
        }
    }

    public Vector3 GetPointAtCurvePercentOffset(float p_offset)
    {
        return m_curve.GetPointAtPercent(m_percent + p_offset);
    }

    public Vector3 GetTangentAtCurvePercentOffset(float p_offset)
    {
        return m_curve.GetTangentAtPercent(m_percent + p_offset);
    }

    public Transform GetTransform()
    {
        return transform;
    }

    public float GetCurrentPercent()
    {
        return m_percent;
    }
}
