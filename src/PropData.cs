using System;
using UnityEngine;

/// <summary>
/// A prop standing beside or on the road at a place on the lap.
/// </summary>
[Serializable]
public class PropData
{
    public GameObject Prefab;

    /// <summary>
    /// Place on the lap, 0 to 1.
    /// </summary>
    public float SplinePercentage;

    /// <summary>
    /// Distance to the right of the road's centre line.
    /// </summary>
    public float LateralOffset;

    /// <summary>
    /// Place within the track in view, 0 at its start and 1 at its end; set while it is in view.
    /// </summary>
    [NonSerialized]
    public float TrackPercentage;
}
