using UnityEngine;

/// <summary>
/// A level as one asset: its track's nodes, its race data, its environment and its minimap view.
/// </summary>
public class LevelData : ScriptableObject
{
    /// <summary>
    /// Parent of the track's nodes.
    /// </summary>
    public GameObject Spline;

    public RaceData GameplayData;

    public AnimationClip EnvironmentAnimationClip;
    public Texture DayTexture;
    public Texture NightTexture;
    public Texture AlphaTexture;

    public float MinimapRotation;
    public float MinimapScale = 1f;
}
