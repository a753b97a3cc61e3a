using System;

/// <summary>
/// The road along one span of the lap.
/// </summary>
[Serializable]
public class TrackInfo
{
    public int NumberOfLanes = 3;
}
