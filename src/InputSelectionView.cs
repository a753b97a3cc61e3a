/*
 * Presents a horizontally scrolling set of input-scheme toggles and saves the one the player turns
 * on. Awake maps each toggle field to a listener bound to one EInputType. One frame after
 * enabling, toggles whose objects are inactive in the hierarchy are destroyed and dropped from
 * that map. Next the scroll content is resized from the remaining count, and the saved scheme is
 * toggled on and scrolled to. Only then are listeners attached, so restoring the selection does
 * not trigger a save, and they are removed again on disable.
 */
using System.Collections;
using System.Collections.Generic;
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputSelectionView : MonoBehaviour
{
    #region inspector fields

    /// <summary>
    /// Its content rect is sized and scrolled in steps of 550 units per toggle slot.
    /// </summary>
    [SerializeField] private ScrollRect m_scrollRect;
    /// <summary>
    /// Told explicitly about the restored toggle so the group's other toggles are switched off.
    /// </summary>
    [SerializeField] private ToggleGroup m_toggleGroup;

    [SerializeField] private Toggle m_controllerInputToggle;
    /// <summary>
    /// This header and the one below are swapped by EnableControllerToggle: exactly one of the two
    /// is active.
    /// </summary>
    [SerializeField] private GameObject m_controllerOnHeader;
    [SerializeField] private GameObject m_controllerOffHeader;

    [SerializeField] private Toggle m_classic1InputToggle;
    [SerializeField] private Toggle m_classic2InputToggle;
    [SerializeField] private Toggle m_autoAccel1InputToggle;
    [SerializeField] private Toggle m_autoAccel2InputToggle;
    [SerializeField] private Toggle m_autoAccel3InputToggle;
    [SerializeField] private Toggle m_tilt1InputToggle;
    [SerializeField] private Toggle m_tilt2InputToggle;

    /// <summary>
    /// These platform-specific toggles follow the same rule as the others: any that are inactive in
    /// the hierarchy one frame after enable are destroyed.
    /// </summary>
    [SerializeField] private Toggle m_autoAccel1AndroidTVInputToggle;
    [SerializeField] private Toggle m_autoAccel2AndroidTVInputToggle;
    [SerializeField] private Toggle m_classic1AndroidTVInputToggle;
    [SerializeField] private Toggle m_tilt1TVOSInputToggle;
    [SerializeField] private Toggle m_tilt2TVOSInputToggle;
    [SerializeField] private Toggle m_autoAccel1TVOSInputToggle;

    /// <summary>
    /// Clicked in code when the player picks the scheme that is already saved.
    /// </summary>
    [Space(10), SerializeField] private EventTrigger m_backButtonTrigger;
    #endregion

    /// <summary>
    /// Toggle-to-listener map. The same delegate instance is reused, so RemoveListener matches
    /// exactly what AddListener added. After RemoveDisabledToggles its keys are the surviving
    /// toggles, and its count sets the content width.
    /// </summary>
    private Dictionary<Toggle, UnityEngine.Events.UnityAction<bool>> m_valueChangedMap;

    private void Awake()
    {
        // A null inspector field would throw here, since Dictionary rejects null keys. Two fields
        // pointing at the same Toggle would not throw: the later entry silently replaces the
        // earlier one.
        m_valueChangedMap = new Dictionary<Toggle, UnityEngine.Events.UnityAction<bool>>();
        m_valueChangedMap[m_classic1InputToggle] = ValueChangedUnityActionFactory(EInputType.Classic1);
        m_valueChangedMap[m_classic2InputToggle] = ValueChangedUnityActionFactory(EInputType.Classic2);
        m_valueChangedMap[m_autoAccel1InputToggle] = ValueChangedUnityActionFactory(EInputType.AutoAccelerate1);
        m_valueChangedMap[m_autoAccel2InputToggle] = ValueChangedUnityActionFactory(EInputType.AutoAccelerate2);
        m_valueChangedMap[m_autoAccel3InputToggle] = ValueChangedUnityActionFactory(EInputType.AutoAccelerate3);
        m_valueChangedMap[m_tilt1InputToggle] = ValueChangedUnityActionFactory(EInputType.Tilt1);
        m_valueChangedMap[m_tilt2InputToggle] = ValueChangedUnityActionFactory(EInputType.Tilt2);
        m_valueChangedMap[m_controllerInputToggle] = ValueChangedUnityActionFactory(EInputType.Controller);
        m_valueChangedMap[m_autoAccel1AndroidTVInputToggle] = ValueChangedUnityActionFactory(EInputType.AndroidRemoteAutoAccelerate1);
        m_valueChangedMap[m_autoAccel2AndroidTVInputToggle] = ValueChangedUnityActionFactory(EInputType.AndroidRemoteAutoAccelerate2);
        m_valueChangedMap[m_classic1AndroidTVInputToggle] = ValueChangedUnityActionFactory(EInputType.AndroidRemoteClassic1);
        m_valueChangedMap[m_tilt1TVOSInputToggle] = ValueChangedUnityActionFactory(EInputType.AppleRemoteTilt1);
        m_valueChangedMap[m_tilt2TVOSInputToggle] = ValueChangedUnityActionFactory(EInputType.AppleRemoteTilt2);
        m_valueChangedMap[m_autoAccel1TVOSInputToggle] = ValueChangedUnityActionFactory(EInputType.AppleRemoteAutoAccelerate1);
    }

    private void OnEnable()
    {
        // The coroutine belongs to this MonoBehaviour, so deactivating the GameObject before the
        // next frame stops it and none of the later steps run.
        StartCoroutine(OnEnableCR());
    }

    private IEnumerator OnEnableCR()
    {
        // Needed in order to allow all subviews to be enabled first before
        // removing unused inputs
        // (i.e. GameObject.activeInHierarchy -> false)
        yield return null;
        // Destroyed toggles leave the map, so later enables find nothing more to remove unless
        // other objects have become inactive.
        RemoveDisabledToggles();

        // The resize needs to happen before the input toggling or the
        // ScrollView might reposition the content to an undesired state
        RescaleScrollRectContent();

        // Listeners are not attached yet, so setting isOn here cannot call SaveInputType.
        ToggleChosenInput();

        SubscribeAll();
    }
    
    private void OnDisable()
    {
        // Pairs with SubscribeAll, so repeated enable/disable cycles do not stack duplicate
        // listeners.
        UnsubscribeAll();
    }

    /// <summary>
    /// Changes only interactability and the headers. It does not touch the map or the selection, so
    /// a non-interactable controller toggle still counts toward the content width.
    /// </summary>
    public void EnableControllerToggle(bool p_enable)
    {
        m_controllerInputToggle.interactable = p_enable;
        m_controllerOnHeader.SetActive(p_enable);
        m_controllerOffHeader.SetActive(!p_enable);
    }

    private void RemoveDisabledToggles()
    {
        // Using a new container as we cannot remove entries while
        // iterating on the collection
        List<Toggle> toggleContainer = new List<Toggle>(m_valueChangedMap.Keys);
        // activeInHierarchy is false when the toggle or any of its parents is inactive.
        foreach(Toggle toggle in toggleContainer)
        {
            if(!toggle.gameObject.activeInHierarchy)
            {
                m_valueChangedMap.Remove(toggle);
                // DestroyImmediate removes the object at once, before the resize below reads the
                // map count.
                DestroyImmediate(toggle.gameObject);
            }
        }
    }

    private void RescaleScrollRectContent()
    {
        // Prototype tab width is 500, left padding is 400 and
        // total horizontal spacing between tabs is 50.

        // 400 = left padding
        // 550 = right padding + horizontal spacing
        float desiredSize = 400 + 550 * m_valueChangedMap.Count;
        // Worked example: with 5 surviving toggles the width is 400 + 550 * 5 = 3150. The height
        // keeps the content's current rect height.
        m_scrollRect.content.sizeDelta = new Vector2(desiredSize, m_scrollRect.content.rect.height);
    }

    public void ToggleChosenInput()
    {
        // Being public, this may be called while the view is hidden. It then does nothing, and
        // OnEnableCR calls it again on the next enable.
        if(!gameObject.activeInHierarchy)
        {
            return;
        }

        EInputType chosenInput = UserProfilePersistence.Instance.UserProfile.InputType;
        int chosenInputInt = (int)chosenInput;

        // The offset is the enum's integer value times -550, so a value of 3 gives x = -1650.
        // Controller instead resets the scroll to zero.
        Vector2 desiredScroll = chosenInput == EInputType.Controller ? Vector2.zero : new Vector2(chosenInputInt * -550, 0);
        m_scrollRect.content.anchoredPosition = desiredScroll;

        Toggle chosenToggle = null;
        // Any value not listed, Controller included, falls to the default and selects the
        // controller toggle.
        switch (chosenInput)
        {
            case EInputType.Classic1:
                chosenToggle = m_classic1InputToggle;
                break;

            case EInputType.Classic2:
                chosenToggle = m_classic2InputToggle;
                break;

            case EInputType.AutoAccelerate1:
                chosenToggle = m_autoAccel1InputToggle;
                break;

            case EInputType.AutoAccelerate2:
                chosenToggle = m_autoAccel2InputToggle;
                break;

            case EInputType.AutoAccelerate3:
                chosenToggle = m_autoAccel3InputToggle;
                break;

            case EInputType.Tilt1:
                chosenToggle = m_tilt1InputToggle;
                break;

            case EInputType.Tilt2:
                chosenToggle = m_tilt2InputToggle;
                break;

            case EInputType.AndroidRemoteAutoAccelerate1:
                chosenToggle = m_autoAccel1AndroidTVInputToggle;
                break;

            case EInputType.AndroidRemoteAutoAccelerate2:
                chosenToggle = m_autoAccel2AndroidTVInputToggle;
                break;

            case EInputType.AndroidRemoteClassic1:
                chosenToggle = m_classic1AndroidTVInputToggle;
                break;

            case EInputType.AppleRemoteTilt1:
                chosenToggle = m_tilt1TVOSInputToggle;
                break;

            case EInputType.AppleRemoteTilt2:
                chosenToggle = m_tilt2TVOSInputToggle;
                break;

            case EInputType.AppleRemoteAutoAccelerate1:
                chosenToggle = m_autoAccel1TVOSInputToggle;
                break;

            default:
                chosenToggle = m_controllerInputToggle;
                break;
        }

        // The switch reads the inspector fields, not the map. Unity's overloaded != treats a
        // toggle destroyed by RemoveDisabledToggles as null, so a saved scheme whose toggle was
        // removed selects nothing.
        if(chosenToggle != null)
        {
            chosenToggle.isOn = true;
            m_toggleGroup.NotifyToggleOn(chosenToggle);
            
            // The nav context is optional on this object. When it is present, focus moves to the
            // chosen toggle's UINavControl.
            UINavContext navContext = GetComponent<UINavContext>();
            if (navContext != null)
            {
                navContext.SetActiveControl(chosenToggle.GetComponent<UINavControl>());
            }
        }
    }

    /// <summary>
    /// Each closure captures its own p_type, so every toggle saves its own scheme. The false event
    /// from the toggle being switched off is ignored; only the newly selected toggle reports true
    /// and saves.
    /// </summary>
    private UnityEngine.Events.UnityAction<bool> ValueChangedUnityActionFactory(EInputType p_type)
    {
        return (b) =>
        {
            if (b)
            {
                SaveInputType(p_type);
            }
        };
    }

    /// <summary>
    /// Re-selecting the scheme already saved leaves the view through the back trigger instead of
    /// saving. Otherwise the profile is updated first. Input is switched and the HUD nitro state
    /// refreshed only when the application instance exists.
    /// </summary>
    public void SaveInputType(EInputType p_type)
    {
        // Back on behalf and exit. No work needed
        if (UserProfilePersistence.Instance.GetInputType() == p_type)
        {
            if(m_backButtonTrigger != null)
            {
                // Null event data runs whatever actions the trigger has configured for a pointer
                // click.
                m_backButtonTrigger.OnPointerClick(null);
            }
            return;
        }

        UserProfilePersistence.Instance.SetInputType(p_type);
        if (RRApplication.Instance != null)
        {
            RRApplication.Instance.Input.EnableInputType(p_type);
            RRApplication.Instance.UI.HUD.UpdateNitroState();
        }
    }

    private void SubscribeAll()
    {
        foreach (Toggle toggle in m_valueChangedMap.Keys)
        {
            // Reuses the stored delegate so UnsubscribeAll can remove this exact listener.
            toggle.onValueChanged.AddListener(m_valueChangedMap[toggle]);
        }
    }

    private void UnsubscribeAll()
    {
        foreach (Toggle toggle in m_valueChangedMap.Keys)
        {
            toggle.onValueChanged.RemoveListener(m_valueChangedMap[toggle]);
        }
    }
}
