using UnityEngine;

/// <summary>
/// Marks a MinMaxRange field with the limits its two ends may take in the inspector.
/// </summary>
public class MinMaxRangeAttribute : PropertyAttribute
{
    public readonly float MinLimit;
    public readonly float MaxLimit;

    public MinMaxRangeAttribute(float p_minLimit, float p_maxLimit)
    {
        MinLimit = p_minLimit;
        MaxLimit = p_maxLimit;
    }
}
