using System;

/// <summary>
/// A span of road that starts at a place on the lap and runs to the next span's start.
/// </summary>
[Serializable]
public struct SplineTextureInfo
{
    /// <summary>
    /// Where the span starts on the lap, 0 to 1.
    /// </summary>
    public float SplinePosition;

    public TrackInfo TrackInfo;

    /// <summary>
    /// Where the span starts within the track in view, 0 at its start and 1 at its end; set when it
    /// comes into view.
    /// </summary>
    [NonSerialized]
    public float TrackPosition;
}
