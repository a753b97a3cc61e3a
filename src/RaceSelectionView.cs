using System.Collections.Generic;
using com.branevia.retroracers.model.item.game.city;
using com.branevia.retroracers.model.item.game.race;
using UnityEngine;

/// <summary>
/// The race selection of a city: shows the city's races in the group of buttons that fits them
/// and keeps the chosen race in StaticData for the game scene.
/// </summary>
public class RaceSelectionView : MonoBehaviour
{
    [SerializeField]
    private List<RaceSelectionComponent> m_trackGroups = new List<RaceSelectionComponent>();
    [SerializeField]
    private UIAnimationComponent m_animation;
    [SerializeField]
    private string m_inClip = "race_selection_in";

    private RaceSelectionComponent m_activeGroup;
    private bool m_initialized;

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        if (m_initialized)
        {
            return;
        }

        m_initialized = true;
        for (int i = 0; i < m_trackGroups.Count; i++)
        {
            m_trackGroups[i].Initialize(this);
            m_trackGroups[i].HideTracks();
        }
    }

    public void PlayInAnimation()
    {
        if (m_animation != null)
        {
            m_animation.PlayForward1x(m_inClip);
        }
    }

    /// <summary>
    /// Opens the view on the city's races. The group is the tutorial one for the tutorial city,
    /// the special event one for a city of a time-trial event, else the one with a button per race.
    /// </summary>
    public void SetupTracks(City p_city)
    {
        Initialize();
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            PlayInAnimation();
        }

        List<Race> races = new List<Race>();
        for (int i = 0; i < p_city.RacesIds.Count; i++)
        {
            races.Add(GameItemContainer.Instance.GetGameItem<Race>(p_city.RacesIds[i]));
        }

        bool isEvent = !GameItemContainer.Instance.GetValidCups().Exists(cup => cup.ItemId == p_city.CupId);
        int numberOfTracks = isEvent ? -1 : p_city.ItemId.Contains("tutorial") ? 0 : races.Count;

        m_activeGroup = m_trackGroups.Find(group => group.NumberOfTracks == numberOfTracks);
        for (int i = 0; i < m_trackGroups.Count; i++)
        {
            if (m_trackGroups[i] != m_activeGroup)
            {
                m_trackGroups[i].HideTracks();
            }
        }

        if (m_activeGroup == null)
        {
            Debug.LogError("[RaceSelectionView::SetupTracks] No race group for city '" + p_city.ItemId + "'.");
            return;
        }

        m_activeGroup.UntoggleRaces();
        m_activeGroup.ShowTracks(races);
    }

    /// <summary>
    /// The race becomes the one the game scene plays.
    /// </summary>
    public void OnSelectRace(Race p_race)
    {
        StaticData.Race = p_race;
    }

    public void ToggleRace(Race p_race)
    {
        if (m_activeGroup != null)
        {
            m_activeGroup.ToggleRace(p_race);
        }
    }
}
