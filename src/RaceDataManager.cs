/*
 * Tracks the visible window of the race spline, given as start and end percentages. Props and
 * texture changes are triggered as they enter that window. The first window change picks the
 * nearest prop inside the window and the texture covering its start. Later changes walk the prop
 * and texture lists forward, wrapping at the end. Texture setup and changes go out through the two
 * texture events, and props go to the track manager with their position inside the window. A short
 * list of active texture infos answers which texture covers a spline point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RaceDataManager : MonoBehaviour {
    public RaceData Data;

    public System.Action<SplineTextureInfo, Texture> OnInitializeTexture;
    public System.Action<SplineTextureInfo, Texture> OnTextureChange;

    public float RaceStartingPosition { get; private set; }
    
    private float m_currentStartPercent;
    private float m_currentEndPercent;

    private bool m_trackInitialized = false;

    private int m_nextPropIndex = 0;
    /// <summary>
    /// Overwritten during initialization when the track has more than one texture.
    /// </summary>
    private int m_nextTextureIndex = 1;

    private SplineTextureInfo m_lastTextureInfo;
    /// <summary>
    /// Holds the texture covering the window start plus any that have since entered it; the oldest
    /// is dropped once the next one's position is at or behind the window start.
    /// </summary>
    private List<SplineTextureInfo> m_activeTextureInfos;

    /// <summary>
    /// Stays false for single-texture tracks, so HandleTrackUpdate skips all texture checks.
    /// </summary>
    private bool m_shouldCheckForTextureTransitions;

    //---------------------------------------------------------------------------------------------

    private void Awake() {
        m_activeTextureInfos = new List<SplineTextureInfo>(2);

        // Preset environment
        if (Data != null) {
            // Dereferences RRApplication.Instance, so the application root must already be
            // registered when this Awake runs.
            RRApplication.Instance.Environment.SetAnimation(Data.EnvironmentAnimation);
            RRApplication.Instance.Environment.SetBackground(Data.DayTexture, Data.NightTexture, Data.AlphaTexture);
        }
    }

    private void Start() {
        RaceStartingPosition = Data.FinishLinePercentage;
    }

    public void HandleTrackPositionChange(float p_startPercent, float p_endPercent) {
        // A repeated non-zero end percentage is ignored, while an end of 0 is processed on every
        // call.
        if(p_endPercent != 0 && p_endPercent == m_currentEndPercent) {
			return;
		}

        m_currentStartPercent = p_startPercent;
        m_currentEndPercent = p_endPercent;

        if (!m_trackInitialized) {
            HandleTrackInitialization(p_startPercent, p_endPercent);
        } else {
            HandleTrackUpdate(p_startPercent, p_endPercent);
        }
    }
    
    public int GetStartingNumberOfLanes() {
        if (Data.TextureInfos.Count <= 1) {
            // With one texture its lane count is used directly; an empty list throws here.
            return Data.TextureInfos[0].TrackInfo.NumberOfLanes;
        }

        // Only the start argument affects the lookup, so this is the texture covering the finish
        // line.
        int activeTextureIndex = GetStartTextureInfoIndex(Data.FinishLinePercentage, Data.FinishLinePercentage + .08f);

        return Data.TextureInfos[activeTextureIndex].TrackInfo.NumberOfLanes;
    }

    public int GetMaxNumberOfLanes() {
        int MaxNumberOfLanes = 0;

        for (int i = 0; i < Data.TextureInfos.Count; ++i) {
            SplineTextureInfo textureInfo = Data.TextureInfos[i];

            if (textureInfo.TrackInfo.NumberOfLanes > MaxNumberOfLanes) {
                MaxNumberOfLanes = textureInfo.TrackInfo.NumberOfLanes;
            }
        }

        return MaxNumberOfLanes;
    }

    public int GetMinNumberOfLanes() {
        // Starts at 10, so the result is the smallest lane count minus one, capped at 9; e.g.
        // textures with 3 and 4 lanes give 2.
        int MinNumberOfLanes = 10;

        for (int i = 0; i < Data.TextureInfos.Count; ++i) {
            SplineTextureInfo textureInfo = Data.TextureInfos[i];

            if (textureInfo.TrackInfo.NumberOfLanes < MinNumberOfLanes) {
                MinNumberOfLanes = textureInfo.TrackInfo.NumberOfLanes;
            }
        }

        return MinNumberOfLanes - 1;
    }

    //---------------------------------------------------------------------------------------------

    private int GetStartTextureInfoIndex(float p_start, float p_end) {
        // Returns the first i whose range from texture i to texture i+1 contains p_start, and the
        // last index when none does; p_end is unused.
        for (int i = 0; i < Data.TextureInfos.Count - 1; ++i) {
            if (PercentageUtils.IsInBetween(p_start, Data.TextureInfos[i].SplinePosition, Data.TextureInfos[i+1].SplinePosition)) {
                return i;
            }
        }

        return Data.TextureInfos.Count - 1;
    }

    private void HandleTrackInitialization(float p_startPercent, float p_endPercent) {
        float delta = float.PositiveInfinity;
        for (int i = 0; i < Data.PropData.Count; ++i) {
            float propPosition = Data.PropData[i].SplinePercentage;

            // To accept -0.02 and 0.99
            float currentDelta = Mathf.Min(Mathf.Abs(propPosition - p_startPercent), Mathf.Abs(propPosition - p_startPercent + 1));
            // Only props inside the window are candidates; if none qualifies, m_nextPropIndex
            // keeps its value (0 at first).
            if (currentDelta < delta && PercentageUtils.IsInBetween(propPosition, p_startPercent, p_endPercent)) {
                delta = currentDelta;
                m_nextPropIndex = i;
            }
        }

        // Props in the opening window are activated before the starting texture is chosen.
        HandleTrackUpdate(p_startPercent, p_endPercent);

        // Init with first texture
        int activeTextureIndex = 0;
        int activeLanes = Data.TextureInfos[activeTextureIndex].TrackInfo.NumberOfLanes;

        // Single texture, no transitions
        if (Data.TextureInfos.Count <= 1) {
            m_shouldCheckForTextureTransitions = false;

            SplineTextureInfo initialTexture = Data.TextureInfos[activeTextureIndex];
            OnInitializeTexture.SafeCall(initialTexture, Data.GetTransitionTexture(activeLanes, activeLanes));
            m_activeTextureInfos.Add(initialTexture);
        } else {
            activeTextureIndex = GetStartTextureInfoIndex(p_startPercent, p_endPercent);
            activeLanes = Data.TextureInfos[activeTextureIndex].TrackInfo.NumberOfLanes;

            // Initialize with the correct texture, can still transition depending on the transition texture tile
            OnInitializeTexture.SafeCall(Data.TextureInfos[activeTextureIndex], Data.GetTransitionTexture(activeLanes, activeLanes));
            m_lastTextureInfo = Data.TextureInfos[activeTextureIndex];
            m_activeTextureInfos.Add(m_lastTextureInfo);
            m_nextTextureIndex = GetNextIndex(Data.TextureInfos, activeTextureIndex);
            
            // Check for first transition
            float transitionPosition = Data.TextureInfos[m_nextTextureIndex].SplinePosition;
            // If the following texture already starts inside the window, its change is sent now
            // with offset 1 minus its relative position; e.g. relative 0.3 gives offset 0.7.
            if (PercentageUtils.IsInBetween(transitionPosition, p_startPercent, p_endPercent)) {
                Texture transitionTexture = Data.GetTransitionTexture(Data.TextureInfos[activeTextureIndex].TrackInfo.NumberOfLanes, Data.TextureInfos[m_nextTextureIndex].TrackInfo.NumberOfLanes);
                OnTextureChange.SafeCall(Data.TextureInfos[m_nextTextureIndex], transitionTexture);

                float offset = 1 - PercentageUtils.GetRelativePercentage(transitionPosition, p_startPercent, p_endPercent);
                RRApplication.Instance.Track.SetTransitionOffsetPercentage(offset);

                m_lastTextureInfo = Data.TextureInfos[m_nextTextureIndex];
                m_nextTextureIndex = GetNextIndex(Data.TextureInfos, m_nextTextureIndex);

                m_activeTextureInfos.Add(m_lastTextureInfo);
            }

            m_shouldCheckForTextureTransitions = true;
        }

        m_trackInitialized = true;
    }

    private void HandleTrackUpdate(float p_startPercent, float p_endPercent) {
        // Check for props to activate
        PropData currentProp = Data.PropData[m_nextPropIndex];

        // Activates consecutive props while each lies inside the window, wrapping the index from
        // the last prop back to 0.
        while (PercentageUtils.IsInBetween(currentProp.SplinePercentage, p_startPercent, p_endPercent)) {
            DispatchPropActivation(currentProp, p_startPercent, p_endPercent);

            if(++m_nextPropIndex >= Data.PropData.Count) {
                m_nextPropIndex = 0;
            }

            currentProp = Data.PropData[m_nextPropIndex];
        }

        if (!m_shouldCheckForTextureTransitions) {
            return;
        }

        // Check for textures to load
        SplineTextureInfo nextTextureInfo = Data.TextureInfos[m_nextTextureIndex];

        if (PercentageUtils.IsInBetween(nextTextureInfo.SplinePosition, p_startPercent, p_endPercent)) {
            // Passes the incoming texture's lane count first and the previous texture's second.
            Texture transitionTexture = Data.GetTransitionTexture(nextTextureInfo.TrackInfo.NumberOfLanes, m_lastTextureInfo.TrackInfo.NumberOfLanes);
			
            // Records where in the window the new texture begins before listeners are notified.
            nextTextureInfo.TrackPosition = PercentageUtils.GetRelativePercentage(nextTextureInfo.SplinePosition, p_startPercent, p_endPercent);
            OnTextureChange.SafeCall(nextTextureInfo, transitionTexture);

			m_lastTextureInfo = nextTextureInfo;
			m_nextTextureIndex = GetNextIndex(Data.TextureInfos, m_nextTextureIndex);
			
			m_activeTextureInfos.Add(m_lastTextureInfo);
		}

        // Remove first element of active texture infos list if passed
        if(m_activeTextureInfos.Count > 1) {
            // At most one entry is dropped per update.
            if(m_activeTextureInfos[1].SplinePosition <= p_startPercent) {
                m_activeTextureInfos.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Returns null when nothing is active or the point lies outside the window. Otherwise it
    /// returns the last active info whose position is at or before the point, defaulting to the
    /// first.
    /// </summary>
    public SplineTextureInfo? GetTextureInfoForPercentage(float p_splinePercentage) {
        if (m_activeTextureInfos.Count == 0 || !PercentageUtils.IsInBetween(p_splinePercentage, m_currentStartPercent, m_currentEndPercent)) {
            return null;
        }

        SplineTextureInfo validTextureInfo = m_activeTextureInfos[0];
        // Find closer textureinfo to the left of p_splinePercentage, but only consider the current running lap
        for(int i = 1; i < m_activeTextureInfos.Count; ++i) {
            SplineTextureInfo currInfo = m_activeTextureInfos[i];

            if(p_splinePercentage >= currInfo.SplinePosition) {
                validTextureInfo = currInfo;
            }
        }

        return validTextureInfo;
    }

    //---------------------------------------------------------------------------------------------

    private void DispatchPropActivation(PropData p_prop, float p_startPercent, float p_endPercent) {
        // Converts the prop's spline position into its position within the current window before
        // the track activates it.
        p_prop.TrackPercentage = PercentageUtils.GetRelativePercentage(p_prop.SplinePercentage, p_startPercent, p_endPercent);
		RRApplication.Instance.Track.ActivateProp(p_prop);
    }

    private int GetNextIndex(System.Collections.IList p_list, int p_currentIndex) {
        // Wraps from the last index back to 0.
        return p_currentIndex == p_list.Count - 1 ? 0 : p_currentIndex + 1;
    }

    // PREGAME -----------------------------------------------
    internal void Clear () {
        // Only clears Data; indices and active texture infos are left as they are.
        Data = null;
    }
}
