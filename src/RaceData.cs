using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A race's gameplay data: laps, the finish line, the road spans and their textures, the props, the
/// environment and the opponents' rubber banding.
/// </summary>
public class RaceData : ScriptableObject
{
    /// <summary>
    /// The road texture going from one lane count to another; the same count on both sides is the
    /// plain road.
    /// </summary>
    [Serializable]
    public class LaneTexture
    {
        public int FromLanes;
        public int ToLanes;
        public Texture Texture;
    }

    public int NumberOfLaps = 3;

    /// <summary>
    /// Place of the finish line on the lap, 0 to 1.
    /// </summary>
    public float FinishLinePercentage;

    /// <summary>
    /// Road spans in lap order; at least one.
    /// </summary>
    public List<SplineTextureInfo> TextureInfos = new List<SplineTextureInfo>();

    public List<LaneTexture> LaneTextures = new List<LaneTexture>();

    /// <summary>
    /// Props in lap order; at least one.
    /// </summary>
    public List<PropData> PropData = new List<PropData>();

    public AnimationClip EnvironmentAnimation;
    public Texture DayTexture;
    public Texture NightTexture;
    public Texture AlphaTexture;

    public RubberBandingData RubberBanding = new RubberBandingData();

    /// <summary>
    /// Top speed in KPH that the opponents' speeds are based on.
    /// </summary>
    public float ReferencePlayerSpeed = 200f;

    /// <summary>
    /// The texture from p_fromLanes to p_toLanes lanes, in that order; null when there is none.
    /// </summary>
    public Texture GetTransitionTexture(int p_fromLanes, int p_toLanes)
    {
        LaneTexture laneTexture = LaneTextures.Find(t => t.FromLanes == p_fromLanes && t.ToLanes == p_toLanes);
        return laneTexture != null ? laneTexture.Texture : null;
    }
}
