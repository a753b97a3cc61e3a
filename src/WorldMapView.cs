/*
 * Drives the world map menu: a snapping scroll view of cups, each holding city buttons, plus the
 * title, completion, token and locked-cup panels. Start snaps to the last played cup, then either
 * shows the highest unlocked cup at once or queues an unlock popup whose opening starts the
 * animated transition, and it queues bonus and tutorial popups through ModalManager. Snap enter
 * and exit events from the scroll view call SetupCup for owned cups, which binds the city buttons
 * and rebuilds the navigation rows of m_mapNavContext. Token labels follow events on the profile
 * singleton, subscribed in Start and removed in OnDestroy.
 */
using Branevia.DoctorAudio;
using Branevia.HorizonChase.UINavigation;
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using com.branevia.platform;
using com.branevia.retroracers.menu.map;
using com.branevia.retroracers.model.item.game.cup;
using com.branevia.retroracers.model.item.player.cup;
using com.branevia.retroracers.model.item.player.race;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using com.branevia.retroracers.model.item.player.city;
using com.branevia.retroracers.model.item.game.city;
using com.branevia.retroracers.model.item.game.race;

public class WorldMapView : MonoBehaviour
{
    [Space(10f)]
    [SerializeField]
    private RaceSelectionView m_raceSelectionView;
    [Space(10f)]
    [SerializeField]
    private UINavContext m_mapNavContext;

    public RaceSelectionView RaceSelection { get { return m_raceSelectionView; } }
    public ScrollRectSnap Snapper { get { return m_snap; } }


    #region Static Variables

    /// <summary>
    /// Animator parameter IDs are hashed once; the names must match parameters in the map
    /// animator's controller.
    /// </summary>
    private static int s_cupNumberHash = Animator.StringToHash("Cup Number");
    private static int s_instantTransitionHash = Animator.StringToHash("Instant Transition");
    private static int s_animatedTransitionHash = Animator.StringToHash("Animated Transition");

    #endregion

    #region Modal Keys
    /// <summary>
    /// Localization keys; the cup and bonus keys get a suffix taken from the item id before lookup.
    /// </summary>
    private const string s_cupUnlockedKey = "cup_unlocked";
    private const string s_bonusUnlockedKey = "bonus_unlocked";
    private const string s_tutorialRaceFinishedTitleKey = "tutorialpopup_finished_tutorial_race_title";
    private const string s_tutorialRaceFinishedKey = "tutorialpopup_finished_tutorial_race";
    private const string s_tutorialUnlockedBonusTitleKey = "tutorialpopup_unlocked_bonus_title";
    private const string s_tutorialUnlockedBonusKey = "tutorialpopup_unlocked_bonus";
    private const string s_tutorialBonusPurposeTitleKey = "tutorialpopup_bonus_purpose_title";
    private const string s_tutorialBonusPurposeKey = "tutorialpopup_bonus_purpose";
    private const string s_tutorialGoldCityTitleKey = "tutorialpopup_gold_city_title";
    private const string s_tutorialGoldCityKey = "tutorialpopup_gold_city";
    #endregion

    #region Private Variables
    /// <summary>
    /// Found among the children in Awake; its OnFinishedTransition event ends the wait in
    /// AnimatedTransitionCR.
    /// </summary>
    private MapTransitionAnimatorEventListener m_transitionEventListener;
    /// <summary>
    /// Kept as a field so the same delegate instance subscribed in StartAnimatedTransition can be
    /// removed afterwards, since a fresh lambda would not match on unsubscribe.
    /// </summary>
    private UnityAction m_onFinishedTransition;
    /// <summary>
    /// Content of the last snap target entered; RefreshCup rebuilds from it.
    /// </summary>
    private Transform m_currentCup;
    /// <summary>
    /// Set by m_onFinishedTransition, then polled and reset by AnimatedTransitionCR.
    /// </summary>
    private bool m_hasFinishedTransition;
    /// <summary>
    /// Cup numbers parsed from snap target names; SetupCityButtons compares them to decide which
    /// end of the cup row gets focus.
    /// </summary>
    private int m_lastCupIndex;
    private int m_currentCupIndex;
    /// <summary>
    /// Reused buffer that SetupCup fills for each cup and sorts by city number.
    /// </summary>
    List<CityButtonComponent> m_cachedCityButtons;
    List<CupComponent> m_cachedCups;
    #endregion
    #region SerializeFields

    [SerializeField]
    private Text m_title;
    [SerializeField]
    private Text m_completion;
    [SerializeField]
    private Text m_tokenCount;
    [SerializeField]
    private Text m_coinPlus;
    [SerializeField]
    private Text m_txtTokensToUnlockCup;

    [SerializeField]
    private ScrollRectSnap m_snap;

    [SerializeField]
    private CityButtonActivator m_buttonActivator;
    [SerializeField]
    private Animator m_mapAnimator;

    [SerializeField]
    private GameObject m_goPopUpBlocked;
    [SerializeField]
    private UIAnimationComponent m_uiPopUpBlocked;
    [SerializeField]
    private GameObject m_goTitle;
    [SerializeField]
    private UIAnimationComponent m_uiTitle;

    /// <summary>
    /// Wrapper that lets Unity serialize a list of rows, because nested lists are not serialized
    /// directly.
    /// </summary>
    [Serializable]
    public class NavControlRow
    {
        public List<UINavControl> m_value;
    }

    [SerializeField]
    private UINavAction m_prevCupAction;
    [SerializeField]
    private UINavAction m_nextCupAction;

    /// <summary>
    /// Fixed menu rows placed before the cup rows. SetupCityButtons removes rows with no available
    /// control from this list itself, so they stay removed on later calls.
    /// </summary>
    [SerializeField]
    private List<NavControlRow> m_menuControlTable;



    #region Debugging
    [SerializeField]
    private int m_numberOfTokensToSimulate;


    [SerializeField]
    private bool m_simulate;
    #endregion

    #endregion
    #region Unity Events
    /// <summary>
    /// Caches the CupComponent of every snap target once, and SetupCityButtons looks cups up here
    /// by id. Targets without a CupComponent are logged and left out.
    /// </summary>
    private void Awake()
    {
        
        m_transitionEventListener = GetComponentInChildren<MapTransitionAnimatorEventListener>();

        m_onFinishedTransition = () =>
        {
            m_hasFinishedTransition = true;
        };

        // Setup the map by caching all the cups in it.
        m_cachedCups = new List<CupComponent>();
        
        foreach (var snapTarget in GetComponentInChildren<ScrollRectSnap>().SnapTargets)
        {
            var component = snapTarget.Content.GetComponent<CupComponent>();
            
            if (component == null)
            {
                Debug.LogError(string.Format("[WorldMapView::Awake] Cup '{0}' has no CupComponent.", snapTarget.Content.name));
            }
            else
            {
                m_cachedCups.Add(component);
            }
        }

        m_cachedCityButtons = new List<CityButtonComponent>();
    }

    /// <summary>
    /// Order matters here: the modal system is activated before anything queues a popup, and the
    /// profile is committed last, after validation and the popup checks.
    /// </summary>
    private void Start()
    {
        string lastPlayedCup = UserProfilePersistence.Instance.UserProfile.LastPlayedCup;
        Cup lastPlayedCupItem = GameItemContainer.Instance.GetGameItem<Cup>(lastPlayedCup);
        Cup currentHighestCup = GameItemContainer.Instance.GetGameItem<Cup>(UserProfilePersistence.Instance.UserProfile.LastUnlockedCup);
        bool hasUnlockAnimationBeenSeen = UserProfilePersistence.Instance.UserProfile.HasSeenUnlockAnimation;

        ModalManager.ActivateSystem();
        // The view opens on the last played cup, while the animator is driven by the highest
        // unlocked cup, and the seen flag picks an instant or an animated reveal.
        SnapMapToCup(lastPlayedCupItem);
        PlayCupAnimation(currentHighestCup, hasUnlockAnimationBeenSeen);

        PlayerItemValidator.Validate(true);

        // Subscribe to events concerning number of available tokens.
        UserProfilePersistence.Instance.OnNumberOfTokensChange += SetTokenCount;
        UserProfilePersistence.Instance.OnNumberOfTokensIncreased += IncreaseTokenCount;
        // Seeds the label with the current count rather than waiting for a change event.
        SetTokenCount(UserProfilePersistence.Instance.UserProfile.NumberOfTokens);

        // Check and add bonus modals.
        CheckBonusUnlockMessages();
        CheckTutorialMessages();

        UserProfilePersistence.Instance.CommitProfile();
    }

    /// <summary>
    /// Removes the handlers added in Start, so the profile singleton holds no reference to this
    /// destroyed view.
    /// </summary>
    private void OnDestroy()
    {
        UserProfilePersistence.Instance.OnNumberOfTokensChange -= SetTokenCount;
        UserProfilePersistence.Instance.OnNumberOfTokensIncreased -= IncreaseTokenCount;
        RaceConditionsMapping.CleanUp();
    }
    #endregion

    #region Notifications
    /// <summary>
    /// Queues one popup for each owned city that is a bonus city and whose popup flag is unset.
    /// Opening the popup starts BonusUnlockCR, and its acknowledge action sets the flag and saves
    /// the profile.
    /// </summary>
    private void CheckBonusUnlockMessages()
    {
        List<PlayerCity> playerCities = PlayerItemContainer.Instance.GetPlayerItemsByType<PlayerCity>();

        for (int i = 0; i < playerCities.Count; i++)
        {
            City gameCity = GameItemContainer.Instance.GetGameItem<City>(playerCities[i].BaseGameItemId);

            // Copied into a local so each lambda captures its own city; the loop variable i is
            // shared and equals Count by the time the action runs, which would index past the end.
            PlayerCity playerCity = playerCities[i];
            if (gameCity.IsBonus && !playerCities[i].IsBonusAndSeenPopup)
            {
                Cup bonusCup = GameItemContainer.Instance.GetGameItem<Cup>(gameCity.CupId);

                UnityAction acknowledgeAction = () =>
                {
                    playerCity.IsBonusAndSeenPopup = true;
                    UserProfilePersistence.Instance.Save(UserProfilePersistence.Instance.UserProfile);

                };

                string title = TextLocalization.Localize(s_bonusUnlockedKey);
                // The suffix starts at the first underscore of the id; for example, 'city_7' gives
                // the key 'bonus_unlocked_7'. An id with no underscore makes Substring(-1) throw.
                string description = TextLocalization.Localize(s_bonusUnlockedKey + gameCity.ItemId.Substring(gameCity.ItemId.IndexOf("_")));


                // Normal priority, behind the cup unlock popup and before the tutorial popups.
                ModalManager.AddModal(title, description, acknowledgeAction, ModalManager.NormalPriority, () => { StartCoroutine(BonusUnlockCR(bonusCup));});
            }
        }

        
    }

    /// <summary>
    /// Scrolls to the cup that holds the bonus city, waits one second of scaled time, then
    /// acknowledges the open popup itself.
    /// </summary>
    private IEnumerator BonusUnlockCR(Cup p_cupToShow)
    {
        m_snap.SnapTo(m_snap.GetSnapTargetIndex(p_cupToShow.ItemId));
        yield return new WaitForSeconds(1);
        ModalManager.Acknowledge();
    }

    /// <summary>
    /// Makes three independent checks, each queued at tutorial priority. A step is marked seen only
    /// when its popup is acknowledged, so a popup not acknowledged is queued again on the next
    /// Start.
    /// </summary>
    private void CheckTutorialMessages()
    {
        var instance = UserProfilePersistence.Instance;
        if (!instance.HasSeenTutorialStep(TutorialSteps.FinishedTutorialRace))
        {
            UnityAction acknowledgeAction = () =>
            {
                UserProfilePersistence.Instance.SetSeenTutorialStep(TutorialSteps.FinishedTutorialRace);
            };

            string title = TextLocalization.Localize(s_tutorialRaceFinishedTitleKey);
            string description = TextLocalization.Localize(s_tutorialRaceFinishedKey);

            ModalManager.AddModal(title, description, acknowledgeAction, ModalManager.TutorialPriority);
        }

        if (!instance.HasSeenTutorialStep(TutorialSteps.FirstBonusCity) && PlayerItemUtils.HasAtLeastOneBonusCity())
        {
            string title = TextLocalization.Localize(s_tutorialUnlockedBonusTitleKey);
            string description = TextLocalization.Localize(s_tutorialUnlockedBonusKey);

            // This is the first of two popups for this step and has no action; the step is marked
            // seen only when the second popup is acknowledged.
            ModalManager.AddModal(title, description, null, ModalManager.TutorialPriority);

            UnityAction bonusPurposeAction = () =>
            {
                UserProfilePersistence.Instance.SetSeenTutorialStep(TutorialSteps.FirstBonusCity);
            };

            title = TextLocalization.Localize(s_tutorialBonusPurposeTitleKey);
            description = TextLocalization.Localize(s_tutorialBonusPurposeKey);

            ModalManager.AddModal(title, description, bonusPurposeAction, ModalManager.TutorialPriority);
        }

        if (!instance.HasSeenTutorialStep(TutorialSteps.FirstGoldCity) && PlayerItemUtils.HasAtLeastOneGoldenCity())
        {
            UnityAction acknowledgeAction = () =>
            {
                UserProfilePersistence.Instance.SetSeenTutorialStep(TutorialSteps.FirstGoldCity);
            };

            string title = TextLocalization.Localize(s_tutorialGoldCityTitleKey);
            string description = TextLocalization.Localize(s_tutorialGoldCityKey);

            ModalManager.AddModal(title, description, acknowledgeAction, ModalManager.TutorialPriority);
        }
    }
    #endregion

    #region Token Count
    private void SetTokenCount(int p_count)
    {
        m_tokenCount.text = p_count.ToString();
    }

    private void IncreaseTokenCount(int p_amount)
    {
        // For example, an amount of 5 shows '+5'.
        m_coinPlus.text = String.Format("+{0}", p_amount.ToString());
        m_coinPlus.gameObject.SetActive(true);
    }
    #endregion

    #region Cup Transitions
    /// <summary>
    /// Jumps the scroll view without animation; the cup's index in the game data is used directly
    /// as the snap target index.
    /// </summary>
    private void SnapMapToCup(Cup p_cup)
    {
        int index = GameItemContainer.GetIndexOfCup(p_cup);
        m_snap.InstantSnapTo(index);
    }

    /// <summary>
    /// The animator's Cup Number is 1-based, so index 2 sets 3. Instant mode fires the instant
    /// trigger now, and the other path only queues the popup.
    /// </summary>
    private void PlayCupAnimation(Cup p_cup, bool p_instant)
    {
        int cupIndex = GameItemContainer.GetIndexOfCup(p_cup);
        m_mapAnimator.SetInteger(s_cupNumberHash, cupIndex + 1);
        if (p_instant)
        {
            m_mapAnimator.SetTrigger(s_instantTransitionHash);
            m_buttonActivator.ActiveSnapTarget.Content.gameObject.SetActive(true); // dirty trick to fix cup not shown when entering for the first time. (restrict cup is not active after game is turned off or go to background
        }
        else
        {        

            string title = TextLocalization.Localize(s_cupUnlockedKey);
            // For example, item id 'cup_3' gives the key 'cup_unlocked_3'.
            string description = TextLocalization.Localize(s_cupUnlockedKey + p_cup.ItemId.Substring(p_cup.ItemId.IndexOf("_")));
            // Shown first; the transition starts when the popup opens and acknowledges it itself
            // when done.
            ModalManager.AddModal(title, description, null, ModalManager.CupUnlockedPriority, () => { StartAnimatedTransition(p_cup, cupIndex); });
        }
    }

    /// <summary>
    /// m_hasFinishedTransition is cleared before subscribing, so a value left from an earlier run
    /// cannot end the wait at once. Snapping is disabled so the player cannot scroll during the
    /// animation, and AnimatedTransitionCR turns it back on.
    /// </summary>
    private void StartAnimatedTransition(Cup p_cup, int p_cupIndex)
    {
        m_mapAnimator.SetTrigger(s_animatedTransitionHash);
        m_buttonActivator.ActiveSnapTarget.Content.gameObject.SetActive(false); // Set directly rather than at end of frame, as a deferred set would override the correct state.
        DoctorAudio.Play("sfx_ui_newcupinmap");
        m_snap.Enable(false);
        m_snap.SnapTo(p_cupIndex);
        m_hasFinishedTransition = false;
        m_transitionEventListener.OnFinishedTransition += m_onFinishedTransition;

        StartCoroutine(AnimatedTransitionCR(p_cup));
    }

    /// <summary>
    /// Waits four frames, then polls each frame until the listener sets m_hasFinishedTransition.
    /// Afterwards it unsubscribes, shows and sets up the active cup, acknowledges the unlock popup
    /// after 0.1 s, and re-enables snapping 0.3 s later.
    /// </summary>
    private IEnumerator AnimatedTransitionCR(Cup p_cup)
    {
        int framesToComplete = 4;
        for (int i = 0; i < framesToComplete; i++)
        {
            yield return null;
        }

        // Should be deactivated in the animation. There is an issue when transition to Bonus and transition back to cup_1st and it wont show the cup!
        m_buttonActivator.ActiveSnapTarget.Content.gameObject.SetActive(false);

        while (!m_hasFinishedTransition)
        {
            yield return null;
        }

        m_hasFinishedTransition = false;
        m_transitionEventListener.OnFinishedTransition -= m_onFinishedTransition;
        // Recorded only after the animation ends; Start reads this flag, so an interrupted run
        // plays the animation again on the next visit.
        UserProfilePersistence.Instance.SetSeenUnlockAnimation();

        if (m_buttonActivator.ActiveSnapTarget != null)
        {
            m_buttonActivator.ActiveSnapTarget.Content.gameObject.SetActive(true);
        }

        SetupCup(m_buttonActivator.ActiveSnapTarget.Content);

        yield return new WaitForSeconds(0.1f);
        ModalManager.Acknowledge();

        yield return new WaitForSeconds(0.3f);
        m_snap.Enable(true);
    }

    #endregion

    #region Cup Management
    /// <summary>
    /// Builds one cup's UI from its snap content, whose name must be the cup's item id. Buttons are
    /// gathered including inactive ones and sorted by CityNumber, so button i pairs with
    /// cup.CityIds[i].
    /// </summary>
    private void SetupCup(Transform p_content)
    {
        Cup cup = GameItemContainer.Instance.GetGameItem<Cup>(p_content.name);

        p_content.GetComponentsInChildren(true, m_cachedCityButtons);
        m_cachedCityButtons.Sort((CityButtonComponent a, CityButtonComponent b) => { return a.CityNumber.CompareTo(b.CityNumber); });

        SetCupTitle(cup);
        SetupCityButtons(cup);

        RRMap.Instance.SpecialEvents.CheckActiveEvents(cup.ItemId);
    }

    /// <summary>
    /// For example, item name 'cup_3' becomes the key 'cup_title_3', and a completion of 0.756
    /// shows 75 because the cast truncates.
    /// </summary>
    private void SetCupTitle(Cup cup)
    {
        string titleKey = cup.ItemName;
        titleKey = titleKey.Replace("cup_", "cup_title_");

        m_title.text = TextLocalization.Localize(titleKey);
        int percentage = (int)(100f * PlayerItemUtils.GetCupCompletionPercentage(cup));
        m_completion.text = string.Format(TextLocalization.Localize("cup_completion_percentage"), percentage.ToString());
    }

    /// <summary>
    /// Binds each sorted button to its city and sorts the controls into two rows. Bonus cities go
    /// to the bonus row; a tutorial city also goes there and leaves a null slot at the front of the
    /// cup row; other cities fill the cup row in order. It then hooks the cup actions onto the row
    /// ends, builds the context's rows and picks the focused control.
    /// </summary>
    private void SetupCityButtons(Cup p_cup)
    {
        // Make sure city count is correct
        if (p_cup.CityIds.Count != m_cachedCityButtons.Count)
        {
            Debug.LogError(string.Format("[WorldMapView::SetupCityButtons] Cup '{0}' has a different number of cities ({1}) and corresponding buttons ({2}).",
                                            p_cup.ItemId, p_cup.CityIds.Count, m_cachedCityButtons.Count));
            // On a mismatch nothing is rebound, and the navigation context keeps its previous
            // rows.
            return;
        }

        // Null when no cached cup has this id; the rows built below are then used instead of the
        // cup's own table.
        var currentCup = m_cachedCups.Find(element => element.m_cupId == p_cup.ItemId);
        
        // Setup each button.
        List<UINavControl> cupNavControls = new List<UINavControl>();
        List<UINavControl> bonusNavControls = new List<UINavControl>();
        // Starts with a null placeholder, which bonusOffset below accounts for.
        bonusNavControls.Add(null);

        for (int i = 0; i < p_cup.CityIds.Count; i++)
        {
            City city = GameItemContainer.Instance.GetGameItem<City>(p_cup.CityIds[i]);

            
            CityButtonComponent cityButton = m_cachedCityButtons[i];
            cityButton.SetCity(city);

            UINavControl navControl = cityButton.ActiveControl;
            navControl.OverrideActionGroup(cityButton.ActionGroupOverride);
            
            if (city.IsBonus)
            {
                bonusNavControls.Add(navControl);
            }
            else if (city.ItemId.Contains("tutorial"))
            {
                cupNavControls.Insert(0, null);
                bonusNavControls.Add(navControl);
            }
            else
            {
                cupNavControls.Add(navControl);
            }

        }

        //Prepare nav context controls
        UINavControl cupFirstControl = ((cupNavControls[0] != null) ? cupNavControls[0] : cupNavControls[1]);

        // Moving left from the first city or right from the last switches cups.
        cupFirstControl.ActionGroup.LeftAction = m_prevCupAction;
        cupNavControls[cupNavControls.Count - 1].ActionGroup.RightAction = m_nextCupAction;

        // Remove control rows without any available control
        for (int controlRowIndex = 0; controlRowIndex < m_menuControlTable.Count; ++controlRowIndex)
        {
            var controlRow = m_menuControlTable[controlRowIndex].m_value;
            var controlRowHasElement = false;

            for (int controlRowElementIndex = 0; controlRowElementIndex < controlRow.Count; ++controlRowElementIndex)
            {
                var currentControlRowElement = controlRow[controlRowElementIndex];
                if (controlRowHasElement == false && currentControlRowElement != null && currentControlRowElement.IsAvailable)
                {
                    controlRowHasElement = true;
                    break;
                }
            }

            if (controlRowHasElement == false)
            {
                m_menuControlTable.RemoveAt(controlRowIndex--);
            }
        }

        // Row order: the remaining menu rows, followed by either the cup's own city-button table
        // or the bonus row and then the cup row.
        var allControlRows = new List<List<UINavControl>>();

        foreach (var controlRow in m_menuControlTable)
        {
            allControlRows.Add(controlRow.m_value);
        }
        
        if (currentCup != null && currentCup.m_cityButtonTable.Count > 0)
        {
            foreach (var cupRow in currentCup.m_cityButtonTable)
            {
                allControlRows.Add(cupRow.m_value);
            }
        }
        else
        {
            allControlRows.Add(bonusNavControls);
            allControlRows.Add(cupNavControls);
        }

        m_mapNavContext.SetControls(allControlRows.ToArray());
        

        // bonusNavControls always holds the placeholder, so Count > 2 means it has two or more
        // city controls; focus then starts on cupNavControls[1] instead of [0].
        int bonusOffset = bonusNavControls.Count > 2 ? 1 : 0;

        UINavContextManager navContextMgr = UINavContextManager.Instance;
        UINavContext currentContext = navContextMgr.ActiveContext;
        // While the map context is active, its default left and right actions are cleared so the
        // actions on the row ends handle cup switching. Moving to a lower cup number focuses the
        // last city and any other move focuses the first; for example, going from cup 3 to cup 2
        // lands on the rightmost city.
        if (navContextMgr.ActiveContextId == UINavContextId.WorldMap)
        {
            navContextMgr.ChangeContext(UINavContextId.WorldMap, 0.35f);
            currentContext.DefaultActions.LeftAction = null;
            currentContext.DefaultActions.RightAction = null;

            if (m_currentCupIndex < m_lastCupIndex)
            {
                currentContext.SetActiveControl(cupNavControls[cupNavControls.Count - 1]);
            }
            else
            {
                currentContext.SetActiveControl(cupNavControls[bonusOffset]);
            }
        }
        else
        {
            m_mapNavContext.SetActiveControl(cupNavControls[bonusOffset]);
        }
        
    }

    private IEnumerator SetupCupAtEndOfFrame(ScrollRectSnap.SnapTarget p_new)
    {
        yield return new WaitForEndOfFrame();
        SetupCup(p_new.Content);
    }
    #endregion
    #region Events

    /// <summary>
    /// Does nothing until a car has been chosen, and the last played cup is stored only when
    /// StaticData.Race is set.
    /// </summary>
    public void OnRaceClick()
    {
        if (!string.IsNullOrEmpty(UserProfilePersistence.Instance.GetLastChosenCar()))
        {
            RRAudio.PlayRaceOrTotalScoreSound();

            LoadingManager.LoadScene(EProjectScene.Game);

            if (StaticData.Race != null)
                UserProfilePersistence.Instance.SetLastPlayedCup(StaticData.Race.CupId);
        }
    }

    /// <summary>
    /// Wipes and commits the profile, validates player items again, then returns to the title
    /// scene.
    /// </summary>
    public void OnResetDataClick()
    {
        UserProfilePersistence.Instance.ResetData();
        UserProfilePersistence.Instance.CommitProfile();

        PlayerItemValidator.Validate(true);
        LoadingManager.LoadScene(EProjectScene.Title);
    }

    /// <summary>
    /// Rebuilds the cup last entered through OnSnapEnter.
    /// </summary>
    public void RefreshCup()
    {
        if (m_currentCup == null)
        {
            Debug.Log("Cannot refresh cup, null current cup.");
            return;
        }

        Debug.Log("Setupping cup " + m_currentCup.name + "...");
        SetupCup(m_currentCup);
    }

    /// <summary>
    /// For an owned cup, builds its UI and shows the title, and its content stays hidden until the
    /// unlock animation has been seen. For a locked cup, shows the blocked popup with the token
    /// cost and gives left and right to the context's default actions, since there are no city
    /// controls to carry them.
    /// </summary>
    public void OnSnapEnter(ScrollRectSnap.SnapTarget p_target)
    {
        m_currentCup = p_target.Content;
        bool hasPlayerItem = PlayerItemContainer.Instance.HasPlayerItem(p_target.Name);
        // Parses the name up to the first underscore, so '3_name' gives 3. A non-numeric prefix
        // fails, sets m_currentCupIndex to 0 and leaves m_lastCupIndex as it was. SetupCup runs
        // before m_lastCupIndex is updated, so it compares the new cup against the previous one.
        bool isCup = int.TryParse(p_target.Name.Split('_')[0], out m_currentCupIndex);

        if (hasPlayerItem)
        {
            SetupCup(p_target.Content);
            m_goTitle.SetActive(true);
            m_uiTitle.PlayForward2xAndStopDeactivation("title_in");

            p_target.Content.gameObject.SetActive(UserProfilePersistence.Instance.UserProfile.HasSeenUnlockAnimation);
        }
        else
        {
            p_target.Content.gameObject.SetActive(false);

            m_goPopUpBlocked.SetActive(true);
            m_uiPopUpBlocked.PlayForward2xAndStopDeactivation("pop_up_in");

            m_txtTokensToUnlockCup.text = GameItemContainer.Instance.GetGameItem<Cup>(p_target.Name).TokenCost.ToString();

            UINavContextManager navContextMgr = UINavContextManager.Instance;
            UINavContext currentContext = navContextMgr.ActiveContext;
            if (navContextMgr.ActiveContextId == UINavContextId.WorldMap)
            {
                navContextMgr.ChangeContext(UINavContextId.WorldMap, 0.35f);
                currentContext.DefaultActions.LeftAction = m_prevCupAction;
                currentContext.DefaultActions.RightAction = m_nextCupAction;
            }

        }

        if (isCup)
        {
            m_lastCupIndex = m_currentCupIndex;
        }
    }

    /// <summary>
    /// Plays out whichever panel OnSnapEnter showed for the same ownership state.
    /// </summary>
    public void OnSnapExit(ScrollRectSnap.SnapTarget p_target)
    {
        bool hasPlayerItem = PlayerItemContainer.Instance.HasPlayerItem(p_target.Name);

        if (hasPlayerItem)
        {
            m_uiTitle.PlayBackward2xAndDeactivate("title_in");
        }
        else
        {
            m_uiPopUpBlocked.PlayBackward2xAndDeactivate("pop_up_in");
        }
    }

    public void OnFacebookClick()
    {
        FacebookManager.Instance.LoginToFacebook();
    }

    /// <summary>
    /// Hides the title by playing title_in backwards from its last frame, then opens race selection
    /// with the tracks of the race's city and this race selected.
    /// </summary>
    public void ShowRace(Race p_race)
    {
        City city = GameItemContainer.Instance.GetGameItem<City>(p_race.CityId);
        Animation anim = m_uiTitle.GetComponent<Animation>();
        AnimationState state = anim["title_in"];
        state.speed = -1;
        state.time = state.length;
        anim.Play("title_in");

        m_raceSelectionView.gameObject.SetActive(true);

        m_raceSelectionView.PlayInAnimation();


        m_raceSelectionView.SetupTracks(city);
        m_raceSelectionView.OnSelectRace(p_race);
        m_raceSelectionView.ToggleRace(p_race);
    }

    public void ActivateNavContext()
    {
        UINavContextManager.Instance.ChangeContext(UINavContextId.WorldMap, -1);
    }
    #endregion
}
