using System;
using UnityEngine.UI;

/// <summary>
/// Laps and distance of a race panel.
/// </summary>
[Serializable]
public class RaceInformation
{
    public Text Laps;
    public Text Distance;

    /// <summary>
    /// The distance is in kilometres, shown with one decimal.
    /// </summary>
    public void SetRaceInformation(int p_laps, float p_distance)
    {
        Laps.text = p_laps.ToString();
        Distance.text = string.Format("{0:0.0} km", p_distance);
    }
}
