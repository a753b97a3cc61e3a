using System;

/// <summary>
/// A range of floats from RangeStart to RangeEnd, set in the inspector.
/// </summary>
[Serializable]
public class MinMaxRange
{
    public float RangeStart;
    public float RangeEnd;

    public MinMaxRange(float p_rangeStart, float p_rangeEnd)
    {
        RangeStart = p_rangeStart;
        RangeEnd = p_rangeEnd;
    }
}
