/// <summary>
/// Helpers for spans of percentages along a loop, where a span whose end is below its start wraps
/// past 1 back to 0 (0.9 to 0.1 holds 0.95 and 0.05).
/// </summary>
public static class PercentageUtils
{
    /// <summary>
    /// Both ends are inside the span.
    /// </summary>
    public static bool IsInBetween(float p_value, float p_start, float p_end)
    {
        if (p_start <= p_end)
        {
            return p_value >= p_start && p_value <= p_end;
        }
        return p_value >= p_start || p_value <= p_end;
    }

    /// <summary>
    /// Where p_value lies in the span, 0 at its start and 1 at its end; values outside the span
    /// give results outside 0..1. An empty span gives 0.
    /// </summary>
    public static float GetRelativePercentage(float p_value, float p_start, float p_end)
    {
        float length = p_end - p_start;
        if (p_end < p_start)
        {
            length += 1f;
            if (p_value < p_start && p_value <= p_end)
            {
                p_value += 1f;
            }
        }
        if (length == 0f)
        {
            return 0f;
        }
        return (p_value - p_start) / length;
    }
}
