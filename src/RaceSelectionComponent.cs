/*
 * Manages the race buttons under this object for a race selection view. Initialize collects every
 * RaceComponent child, inactive ones included, and sorts them by object name. It then initializes
 * each button with this component and registers their nav controls with the nav context.
 * ShowTracks pairs races with buttons by that sorted index. Button selections are passed up to the
 * owning view, and ToggleRace turns on the button holding a given race through this object's own
 * ToggleGroup.
 */
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using com.branevia.retroracers.model.item.game.race;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaceSelectionComponent : MonoBehaviour
{
    [SerializeField] private UINavContext m_navContext;
    [SerializeField] private List<UINavControl> m_bottomNavControls;

    [SerializeField] private bool m_isTutorial;
    [SerializeField] private bool m_isSpecialEvent;
    
    private RaceSelectionView m_ownerView;
    private List<RaceComponent> m_raceButtons;
    
    public int NumberOfTracks { get; private set; }
    
    public void Initialize(RaceSelectionView p_ownerView)
    {
        m_ownerView = p_ownerView;
        m_raceButtons = new List<RaceComponent>();
        GetComponentsInChildren(true, m_raceButtons);

        // String.CompareTo orders "Race10" before "Race2", so object names must sort in the same
        // order as the race list.
        m_raceButtons.Sort((a, b) => { return a.name.CompareTo(b.name); });

        List<UINavControl> activeNavControls = new List<UINavControl>();

        for (int i = 0; i < m_raceButtons.Count; i++)
        {
            var raceButton = m_raceButtons[i];
            raceButton.Initialize(this);

            activeNavControls.Add(raceButton.NavControl);
        }

        m_navContext.SetControls(activeNavControls, m_bottomNavControls);

        // Special events report -1 and tutorials 0 whatever the button count, and the
        // special-event flag wins if both are set. Otherwise, for example, 6 buttons give 6.
        NumberOfTracks = m_isSpecialEvent ? -1 : m_isTutorial ? 0 : m_raceButtons.Count;
    }
    
    public void OnSelectRace(com.branevia.retroracers.model.item.game.race.Race p_race)
    {
        m_ownerView.OnSelectRace(p_race);
    }
    
    public void ShowTracks(List<com.branevia.retroracers.model.item.game.race.Race> p_raceList)
    {
        // Counts must match exactly; on mismatch nothing is set up and the object is not shown.
        if (p_raceList.Count != m_raceButtons.Count)
        {
            Debug.LogError("[RaceSelectionComponent::ShowTracks] Number of races in race list is different to the number of RaceComponents found in hierarchy.");
            return;
        }

        for (int i = 0; i < p_raceList.Count; i++)
        {
            m_raceButtons[i].SetupRace(p_raceList[i]);
        }

        gameObject.SetActive(true);
    }

    public void HideTracks()
    {
        gameObject.SetActive(false);
    }

    public void UntoggleRaces()
    {
        // Clears every Toggle under this object, including inactive ones and any toggle that is
        // not a race button.
        Toggle[] toggles = GetComponentsInChildren<Toggle>(true);
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = false;
        }
    }

    public void ToggleRace(Race p_race)
    {
        for (int i = 0; i < m_raceButtons.Count; i++)
        {
            // Only the first button holding the race is used.
            if (m_raceButtons[i].race == p_race)
            {
                RaceComponent raceButton = m_raceButtons[i];

                ToggleGroup[] toggleGroups = GetComponentsInChildren<ToggleGroup>(true);
                for (int j = 0; j < toggleGroups.Length; j++)
                {
                    // GetComponentsInChildren includes this object itself. Only a ToggleGroup on
                    // this very object is accepted, so without one nothing is toggled.
                    if (toggleGroups[j].gameObject == gameObject)
                    {
                        raceButton.ToggleRace(toggleGroups[j]);
                        break;
                    }
                }

                break;
            }
        }
    }
}
