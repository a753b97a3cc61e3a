/*
 * Builds a world map city button from a City. SetCity picks the bonus, three-race or two-race
 * OnOffGroups layout, which becomes m_activeGroup and sets m_activeControl. A city that F2PManager
 * reports as unavailable has its race buttons hidden, shows the unlock button, switches the
 * control and waits for the unlock event. SetCity then shows the finished/total ratio, a
 * highlight, completion slices or completed buttons, trophies and the bonus lock state.
 * OnCityClick opens race selection for the stored city and may queue the first-city tutorial
 * modal.
 */
using System;
using System.Collections.Generic;
using Branevia.HorizonChase.UINavigation;
using UIAction = Branevia.HorizonChase.UINavigation.UIAction;
using Branevia.HorizonChase.UINavigation.Helper;
using UnityEngine;
using UnityEngine.UI;
using com.branevia.retroracers.model.item.game.city;
using com.branevia.retroracers.model.item.game.race;
using UnityEngine.Events;
using com.branevia.retroracers.model.item.player.race;
using com.branevia.platform;

/// <summary>
/// Two lists toggled as a pair, plus a navigation control for the layout they form.
/// </summary>
[Serializable]
public class OnOffGroups
{
    public UIAction.UINavControl NavControl;
    public List<GameObject> ActivateList;
    public List<GameObject> DeactivateList;

    /// <summary>
    /// Activation runs first, so an object listed in both lists ends up inactive.
    /// </summary>
    public void Enable()
    {
        for (int i = 0; i < ActivateList.Count; i++)
        {
            ActivateList[i].SetActive(true);
        }

        for (int i = 0; i < DeactivateList.Count; i++)
        {
            DeactivateList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Only objects in the activate list whose names contain "_button_" are hidden, and a later
    /// Enable shows them again.
    /// </summary>
    public void DisableButton()
    {
        for (int i = 0; i < ActivateList.Count; i++)
        {
            if (ActivateList[i].name.Contains("_button_"))
            {
                ActivateList[i].SetActive(false);
            }
        }
    }
}

public class CityButtonComponent : MonoBehaviour
{
    private const string s_tutorialClickedCityTitleKey  = "tutorialpopup_clicked_city_title";
    private const string s_tutorialClickedCityKey       = "tutorialpopup_clicked_city";

    public int CityNumber;

    [SerializeField]
    private CityHighlightsHelper m_cityHighlights;
    [SerializeField]
    private Branevia.HorizonChase.UINavigation.Helper.UINavActionGroup m_actionGroupOverride;

    [SerializeField]
    private OnOffGroups m_threeRaces;
    [SerializeField]
    private OnOffGroups m_twoRaces;
    [SerializeField]
    private OnOffGroups m_bonusRaces;

    [SerializeField]
    private GameObject m_f2pUnlockButton;
    [SerializeField]
    private Branevia.HorizonChase.UINavigation.UIAction.UINavControl m_f2pUnlockControl;

    [SerializeField]
    private List<Text> m_names;
    [SerializeField]
    private Text m_raceRatio;

    [SerializeField]
    private OnOffGroups m_goldenButtons;
    [SerializeField]
    private OnOffGroups m_completedButtons;
    [SerializeField]
    private List<OnOffGroups> m_slices;

    [SerializeField]
    private List<Sprite> m_trophyTextures;
    [SerializeField]
    private List<Image> m_trophies;
    [SerializeField]
    private Image m_trophyBar;

    private CityButtonStates m_currentState;
    private City m_city;
    [SerializeField]
    private OnOffGroups m_lockedBonus;
    [SerializeField]
    private OnOffGroups m_unlockedBonus;

    [SerializeField]
    private Text m_txtLockedBonusAmount;

    private RaceSelectionView m_raceView;
    private UIAction.UINavControl m_activeControl;
    /// <summary>
    /// The layout chosen by SetState, or null for states without a group. The lock path and
    /// UnlockCity both act on it.
    /// </summary>
    private OnOffGroups m_activeGroup;

    public UIAction.UINavControl ActiveControl
    {
        get { return m_activeControl; }
    }

    public UINavActionGroup ActionGroupOverride
    {
        get { return m_actionGroupOverride; }
    }

    /// <summary>
    /// Clears the group first. A state without a listed case leaves the group null and keeps the
    /// previous m_activeControl.
    /// </summary>
    private void SetState(CityButtonStates p_state)
    {
        m_activeGroup = null;
        m_currentState = p_state;

        switch (m_currentState)
        {
            case CityButtonStates.Bonus:
                m_activeGroup = m_bonusRaces;
                break;
            case CityButtonStates.ThreeRaces:
                m_activeGroup = m_threeRaces;
                break;
            case CityButtonStates.TwoRaces:
                m_activeGroup = m_twoRaces;
                break;
        }

        if (m_activeGroup != null)
        {
            m_activeGroup.Enable();
            m_activeControl = m_activeGroup.NavControl;
        }
    }

    /// <summary>
    /// Runs on the unlock event: re-enables the race buttons DisableButton hid, hides the unlock
    /// button and unsubscribes; the shown cup is set up again, so the map's navigation and
    /// highlights take the race buttons instead of the unlock button.
    /// </summary>
    private void UnlockCity()
    {
        if (m_activeGroup != null)
        {
            m_activeGroup.Enable();
        }

        if (m_f2pUnlockButton != null)
        {
            m_f2pUnlockButton.SetActive(false);
        }

        RRMap.Instance.F2PManager.OnGameUnlock -= UnlockCity;

        if (gameObject.activeInHierarchy)
        {
            RRMap.Instance.WorldMap.RefreshCup();
        }
    }

    /// <summary>
    /// Both lookups are guarded because the map or its F2PManager may already be gone when this
    /// button is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (RRMap.Instance != null)
        {
            if (RRMap.Instance.F2PManager != null)
            {
                RRMap.Instance.F2PManager.OnGameUnlock -= UnlockCity;
            }
        }
    }

    internal void SetCity(City city)
    {
        m_city = city;
        SetName(city.ItemName);
        // Bonus cities, and cities with at most one race, get the bonus layout. Otherwise exactly
        // three race ids give three races and any other count gives two; for example,
        // NumberOfRaces 4 with four ids gives TwoRaces.
        SetState((city.IsBonus || city.NumberOfRaces <= 1) ? CityButtonStates.Bonus : city.RacesIds.Count.Equals(3) ? CityButtonStates.ThreeRaces : CityButtonStates.TwoRaces);

        // Checked only once here; a later unlock arrives through OnGameUnlock instead.
        bool m_isUnlocked = RRMap.Instance.F2PManager.IsAvailable(city);
        if (!m_isUnlocked)
        {
            // if locked, disable the usual race buttons
            if (m_activeGroup != null)
            {
                // SetState must have run before this, since this hides buttons in the group it
                // chose.
                m_activeGroup.DisableButton();
            }

            // if locked, enable unlock button;
            if (m_f2pUnlockButton != null)
            {
                m_f2pUnlockButton.SetActive(true);
            }

            m_activeControl = m_f2pUnlockControl;

            // subscribe to unlock event
            RRMap.Instance.F2PManager.OnGameUnlock += UnlockCity;
        }

        // x holds finished races and y the total, and both are cast to int for the label; for
        // example, 2 and 3 show "2/3".
        Vector2 ratio = PlayerItemUtils.GetCityCompletionRatio(city);
        SetNumbers((int)ratio.x, (int)ratio.y);

        CityHighlightsHelper.HighlightType highLightType = CityHighlightsHelper.HighlightType.Neutral;
        // A locked city shows the bonus highlight before progress is looked at.
        if (!m_isUnlocked)
        {
            highLightType = CityHighlightsHelper.HighlightType.Bonus;
        }
        else if (ratio.x.Equals(ratio.y))
        {
            if (PlayerItemUtils.IsCityGolden(m_city))
            {
                m_goldenButtons.Enable();
                highLightType = CityHighlightsHelper.HighlightType.Gold;
            }
            else
            {
                m_completedButtons.Enable();
                highLightType = CityHighlightsHelper.HighlightType.Passed;
            }
        }
        else
        {
            List<bool> cityCompletionList = PlayerItemUtils.GetCityCompletionList(m_city);
            // Slice i lights up for each finished race i, so m_slices needs one entry per list
            // item.
            for (int i = 0; i < cityCompletionList.Count; i++)
            {
                if (cityCompletionList[i])
                {
                    m_slices[i].Enable();
                }
            }

            highLightType = city.IsBonus ? CityHighlightsHelper.HighlightType.Bonus : CityHighlightsHelper.HighlightType.Neutral;
        }

        if (m_cityHighlights != null)
        {
            m_cityHighlights.CurrentType = highLightType;
        }

        SetTrophies();

        if (city.IsBonus)
        {
            // The bonus stays locked until the player holds an item with the city's id; the token
            // cost label is filled either way.
            bool isBonusLocked = !PlayerItemContainer.Instance.HasPlayerItem(city.ItemId);
            EnableLockedBonus(isBonusLocked);

            m_txtLockedBonusAmount.text = city.TokenCost.ToString();
        }
    }

    private void EnableLockedBonus(bool isLocked)
    {
        if (isLocked)
        {
            m_lockedBonus.Enable();
        }
        else
        {
            m_unlockedBonus.Enable();
        }
    }

    /// <summary>
    /// Hides every trophy and the bar, then shows a trophy slot for each race whose position has a
    /// sprite. The bar appears if any trophy does.
    /// </summary>
    private void SetTrophies()
    {
        if (m_trophies.Count <= 0)
        {
            return;
        }

        List<int> cityPositions = PlayerItemUtils.GetCityPositionList(m_city);
        for (int i = 0; i < m_trophies.Count; i++)
        {
            m_trophies[i].gameObject.SetActive(false);
        }

        m_trophyBar.gameObject.SetActive(false);

        for (int i = 0; i < cityPositions.Count; i++)
        {
            Sprite trophySprite = GetTrophySprite(cityPositions[i]);
            if (trophySprite != null)
            {
                m_trophyBar.gameObject.SetActive(true);

                m_trophies[i].sprite = trophySprite;
                m_trophies[i].gameObject.SetActive(true);
            }
        }
    }

    private Sprite GetTrophySprite(int p_index)
    {
        // Positions start at 1: position 1 uses the first texture, while position 0 or a position
        // past the list gets no sprite.
        int index = p_index - 1;
        if (index < 0 || index >= m_trophyTextures.Count)
        {
            return null;
        }

        return m_trophyTextures[index];
    }

    private void SetNumbers(int p_finishedRaces, int p_races)
    {
        if (m_raceRatio != null)
        {
            m_raceRatio.text = string.Format("{0}/{1}", p_finishedRaces, p_races);
        }
    }

    /// <summary>
    /// SetCity must have run first, since the stored city is passed on.
    /// </summary>
    public void OnCityClick()
    {
        if (RRMap.Instance == null)
        {
            Debug.LogError("[CityButtonComponent::OnCityClick] Couldn't find RRMap instance. Something's wrong, please fix.");
            return;
        }

        RRMap.Instance.WorldMap.RaceSelection.SetupTracks(m_city);
        CheckFirstClickedCityTutorial(m_city);
    }

    private void CheckFirstClickedCityTutorial(City p_city)
    {
        // exclude tutorial stages from the tutorial
        if (p_city.ItemId.Contains("tutorial"))
        {
            return;
        }

        bool hasNotSeenFirstClickedCityTutorial = !UserProfilePersistence.Instance.HasSeenTutorialStep(TutorialSteps.FirstClickedCity);
        if (hasNotSeenFirstClickedCityTutorial)
        {
            // Invoke runs the modal by method name after 0.7 s. The step is marked seen only when
            // the modal's button action runs, so clicking another city before then queues another
            // modal.
            Invoke("ShowFirstClickedCityModal", 0.7f);
        }
    }

    private void ShowFirstClickedCityModal()
    {
        UnityAction action = ()=>
        {
            // Marking the step seen makes later city clicks skip the modal.
            UserProfilePersistence.Instance.SetSeenTutorialStep(TutorialSteps.FirstClickedCity);
        };

        string title = TextLocalization.Localize(s_tutorialClickedCityTitleKey);
        string description = TextLocalization.Localize(s_tutorialClickedCityKey);

        ModalManager.AddModal(title, description, action, (int)ModalBehaviour.OneButton);
    }

    private void SetName(string p_key)
    {
        for (int i = 0; i < m_names.Count; i++)
        {
            if (m_names[i] != null)
            {
                // Every non-null label gets the same localized name.
                m_names[i].text = TextLocalization.Localize(p_key);
            }
        }
    }
}
