using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Branevia.DoctorAudio;
using Branevia.HorizonChase.UINavigation.Context;

/// <summary>
/// ModalManager base class that handle the two basic modals Yes-No and Ok.
/// The system is simple, just request to create a modal giving the parameters expected. If the message is important and cannot be skipped, DON'T USE this modal!
/// A queue/list is used on order to always display one box at the time.
/// </summary>
public class ModalManager : MonoBehaviour
{
    /// <summary>
    /// This priority level is used for the cup notification messages.
    /// It is the lowest possible value, so these messages are always displayed before any other queued message.
    /// </summary>
    public const int CupUnlockedPriority = int.MinValue;
    /// <summary>
    /// Gamepad priorities are negative, so they come after cup notifications but before any
    /// NormalPriority (1) or TutorialPriority (2) message. Found (-10) comes before Connected (-9).
    /// </summary>
    public const int GamepadFoundPriority = -10;
    public const int GamepadConnectedPriority = -9;
    public const int NormalPriority = 1;
    public const int TutorialPriority = 2;
    
    #region Private/Protected Structs/Classes/Enums
    /// <summary>
    /// Serialized view references. Only the Yes/No roots are shown for a YesNo modal, and only the
    /// Ok root for an Ok modal.
    /// </summary>
    [System.Serializable]
    class ModalView
    {
        public GameObject Root;
        public Text Title;
        public Text Description;
        public Animation Animation;

        public GameObject YesRoot;
        public EventTrigger YesTrigger;
        public GameObject NoRoot;
        public EventTrigger NoTrigger;
        public GameObject OkRoot;
        public EventTrigger OkTrigger;
    }

    enum ModalType
    {
        YesNo,
        Ok
    }

    class ModalMessage
    {

        public ModalMessage(string p_title, string p_description, UnityAction p_beforeMessage, UnityAction p_onYes, UnityAction p_onNo, int p_priority)
        {
            Priority = p_priority;
            Type = ModalType.YesNo;
            Title = p_title;
            Description = p_description;
            OnBeforeMessage = p_beforeMessage;
            OnYes = p_onYes;
            OnNo = p_onNo;
        }

        public ModalMessage(string p_title, string p_description, UnityAction p_beforeMessage, UnityAction p_onClick, int p_priority)
        {
            Priority = p_priority;
            Type = ModalType.Ok;
            Title = p_title;
            Description = p_description;
            OnBeforeMessage = p_beforeMessage;
            // An Ok modal keeps its click action in OnYes and leaves OnNo null. SetupModalTriggers
            // reads OnYes for the Ok button.
            OnYes = p_onClick;
            OnNo = null;
        }

        // Properties.
        public int Priority { get; private set; }
        public ModalType Type { get; private set; }

        public string Title { get; private set; }
        public string Description { get; private set; }
        public UnityAction OnBeforeMessage { get; private set; }

        public UnityAction OnYes { get; private set; }
        public UnityAction OnNo { get; private set; } 

    }
    #endregion

    private const string MODAL_ANIM = "pop_up_in";
    private const string BG_ANIM = "pop_up_bg_in";

    private static ModalManager m_instance = null;

    #region Private/Protected Attributes
    [SerializeField()]
    [FormerlySerializedAs("m_modal")]
    private ModalView m_modalView = null;

    /// <summary>
    /// Kept sorted by ascending Priority. Index 0 is always the next message shown.
    /// </summary>
    private List<ModalMessage> m_modalMessageList;
    private bool m_activated;
    /// <summary>
    /// m_receivedMessage is raised by Acknowledge. m_waitingMessage stays true while
    /// OnBeforeMessage waits for it, and that blocks the whole queue.
    /// </summary>
    private bool m_receivedMessage;
    private bool m_waitingMessage;

    private bool m_showingModal;
    private bool m_hidingModal;

    private bool m_showingBg;
    private bool m_hidingBg;
    #endregion

    public ModalManager() {}

    /// <summary>
    /// Inserts the modal in the sorted list.
    /// </summary>
    public static void AddModal(string p_title, string p_description, UnityAction p_onClick, int p_priority = NormalPriority, UnityAction p_onBeforeShowModal = null)
    {
        // If no instance exists yet, or it has been destroyed, the request is dropped without
        // notice.
        if (m_instance != null)
        {
            ModalMessage message = new ModalMessage(p_title, p_description, p_onBeforeShowModal, p_onClick, p_priority);
            m_instance.AddMessageToList(message);
        }
    }

    public static void AddModal(string p_title, string p_description, UnityAction p_onYes, UnityAction p_onNo, int p_priority = NormalPriority, UnityAction p_onBeforeShowModal = null)
    {
        if (m_instance != null)
        {
            // The message constructor will define if this is a yes/no or ok modal.
            ModalMessage message = new ModalMessage(p_title, p_description, p_onBeforeShowModal, p_onYes, p_onNo, p_priority);
            m_instance.AddMessageToList(message);
        }
    }

    /// <summary>
    /// Must be called once the action given as p_onBeforeShowModal is done, so the pending modal can be shown.
    /// </summary>
    public static void Acknowledge()
    {
        if (m_instance != null )
        {
            m_instance.m_receivedMessage = true;
        }
    }

    public static void ActivateSystem()
    {
        if (m_instance != null)
        {
            m_instance.enabled = true;
            m_instance.InternalActivateSystem();
        }
    }

    void Awake()
    {
        if (m_instance != null)
        {
            // Only this component is destroyed, not its GameObject. The first instance stays the
            // singleton.
            Destroy(this);
            return;
        }

        m_instance = this;
        m_modalMessageList = new List<ModalMessage>();

        // Make sure to always use the animation state..
        m_modalView.Animation[BG_ANIM].layer = 0;
        m_modalView.Animation[BG_ANIM].weight = 1.0f;
        m_modalView.Animation[MODAL_ANIM].layer = 1;
        m_modalView.Animation[MODAL_ANIM].weight = 1.0f;
    }

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    void Update()
    {
        // If we found any message waiting, we will display it.
        if (m_activated && !m_showingModal && !m_waitingMessage && m_modalMessageList.Count > 0)
        {
            ActivateModal();
            ShowNextMessage();
        }
        else if (!m_showingBg && !m_showingModal && !m_waitingMessage)
        {
            // No message leave.. deactivate the object..
            ActivateModal(false);
            // Before activation the component stays enabled, so messages queued early are shown as
            // soon as m_activated turns true. AddMessageToList re-enables it later.
            if (enabled && m_activated)
                enabled = false;
        }
    }

    void InternalActivateSystem()
    {
        StartCoroutine(InternalActivateSystemCR());
    }

    IEnumerator InternalActivateSystemCR()
    {
        // This hack will make sure all the scene/prefab are created.
        // This was necessary, because is expensive to wait for everything to be running instantaneous.
        // We don't want the cup notification to be displayed instantaneous when the Map is loading.
        for (int i = 0; i < 10; ++i)
        {
            yield return null;
        }
        
        m_activated = true;
    }
    void ActivateModal(bool p_activate = true)
    {
        // The early return keeps each ChangeContext paired with exactly one RevertContext.
        if (m_modalView.Root.activeSelf == p_activate)
            return;
        
        m_modalView.Root.SetActive(p_activate);

        if (RRMap.Instance != null)
        {
            if (p_activate)
                UINavContextManager.Instance.ChangeContext(UINavContextId.PopupGeneric);
            else
                UINavContextManager.Instance.RevertContext();
        }
    }

    /// <summary>
    /// Insert the message based on its order of priority.
    /// Messages with a lower priority value are displayed first; messages with the same priority keep their insertion order.
    /// </summary>
    /// <param name="p_message">The ModalMessage to be displayed</param>
    void AddMessageToList(ModalMessage p_message)
    {
        int index = 0;
        // Using >= moves past equal priorities, so equal ones stay first-in first-out. For
        // example, inserting 1 into [1, 1, 2] gives index 2, before the 2.
        while (index < m_modalMessageList.Count && p_message.Priority >= m_modalMessageList[index].Priority)
        {
            index++;
        }

        m_modalMessageList.Insert(index, p_message);

        // Update may have disabled itself when the queue emptied, so re-enable it to pick up the
        // new message.
        if (!enabled)
            enabled = true;
    }

    void ShowNextMessage()
    {
        // Precondition: the list is not empty (Update checks this). The message is removed before
        // showing, so CheckCloseModalAndBackground sees only the messages still waiting.
        ModalMessage currentMessage = m_modalMessageList[0];
        m_modalMessageList.RemoveAt(0);

        // Call a method before showing the message.. if defined..
        if (currentMessage.OnBeforeMessage != null)
        {
            m_waitingMessage = true;
            // Clear any stale Acknowledge from before, so it cannot skip this wait.
            m_receivedMessage = false;
            StartCoroutine(SetupAndShowModalAfterMessage(currentMessage));
        }
        // If not, just show it.
        else
        {
            SetupModal(currentMessage);
            ShowBackground();
            ShowModal();
        }
    }

    IEnumerator SetupAndShowModalAfterMessage(ModalMessage p_message)
    {
        // The modal appears only after Acknowledge. Until then no later message is shown either.
        p_message.OnBeforeMessage();

        while (!m_receivedMessage)
            yield return null;

        m_receivedMessage = false;
        m_waitingMessage = false;

        SetupModal(p_message);
        ShowBackground();
        ShowModal();
    }

    void SetupText(string p_title, string p_description)
    {
        m_modalView.Title.text = p_title;
        m_modalView.Description.text = p_description;
    }

    void SetupModal(ModalMessage p_message)
    {
        SetupText(p_message.Title, p_message.Description);
        SetupModalTriggers(p_message);
        EnableModalButtons(p_message.Type);
    }

    void SetupModalTriggers(ModalMessage p_message)
    {
        switch (p_message.Type)
        {
            case ModalType.YesNo:

                // Clear first so listeners from the previous message do not fire as well.
                ClearTriggers(m_modalView.YesTrigger, EventTriggerType.PointerClick);
                ClearTriggers(m_modalView.NoTrigger, EventTriggerType.PointerClick);

                // Each click runs the message action, then closes the modal, then removes this
                // button's click entries so a repeated click does nothing.
                AddTrigger(m_modalView.YesTrigger,
                    p_message.OnYes,
                    CheckCloseModalAndBackground,
                    () => ClearTriggers(m_modalView.YesTrigger, EventTriggerType.PointerClick));

                AddTrigger(m_modalView.NoTrigger,
                    p_message.OnNo,
                    CheckCloseModalAndBackground,
                    () => ClearTriggers(m_modalView.NoTrigger, EventTriggerType.PointerClick));

                break;

            case ModalType.Ok:

                ClearTriggers(m_modalView.OkTrigger, EventTriggerType.PointerClick);
                AddTrigger(m_modalView.OkTrigger,
                    p_message.OnYes,
                    CheckCloseModalAndBackground,
                    () => ClearTriggers(m_modalView.OkTrigger, EventTriggerType.PointerClick));

                break;
        }
    }

    void EnableModalButtons(ModalType p_modalType)
    {
        m_modalView.YesRoot.SetActive(p_modalType == ModalType.YesNo);
        m_modalView.NoRoot.SetActive(p_modalType == ModalType.YesNo);
        m_modalView.OkRoot.SetActive(p_modalType == ModalType.Ok);
    }

    void ClearTriggers(EventTrigger p_trigger, params EventTriggerType[] p_types)
    {
        for (int i = 0; i < p_types.Length; ++i)
        {
            p_trigger.triggers.RemoveAll(a => a.eventID == p_types[i]);
        }
    }

    void AddTrigger(EventTrigger p_trigger, params UnityAction[] p_onTrigger)
    {
        // A null trigger is ignored and null actions are skipped, so a null OnNo adds no entry.
        if (p_trigger == null) return;

        for (int i = 0; i < p_onTrigger.Length; ++i)
        {
            if (p_onTrigger[i] != null)
            {
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerClick;
                entry.callback.AddListener(UnityActionExtensionMethods.Encapsulate<BaseEventData>(p_onTrigger[i]));
                p_trigger.triggers.Add(entry);
            }
        }
    }

    /// <summary>
    /// The background is kept between consecutive messages. The next ShowBackground returns early
    /// because m_showingBg is still true.
    /// </summary>
    void CheckCloseModalAndBackground()
    {
        HideModal();

        // Hide the bg only when there is no more message.
        if (m_modalMessageList.Count <= 0)
            HideBackground();
    }

    UnityAction ClearTriggerNextFrame(EventTrigger p_trigger)
    {
        return () => {
            StartCoroutine(ClearTriggerNextFrameCR(p_trigger));
        };
    }

    IEnumerator ClearTriggerNextFrameCR(EventTrigger p_trigger)
    {
        yield return null;

        ClearTriggers(p_trigger, EventTriggerType.PointerClick);
    }

    #region Animations
    void ShowBackground()
    {
        if (m_showingBg)
            return;

        m_showingBg = true;
        m_hidingBg = false;
        m_modalView.Animation[BG_ANIM].speed = 1.0f;
        m_modalView.Animation.Rewind(BG_ANIM);
        m_modalView.Animation.Play(BG_ANIM);
    }

    void HideBackground()
    {
        if (!m_showingBg || m_hidingBg)
            return;

        m_hidingBg = true;
        // Playing the in-clip backwards from its end reverses it into a hide animation.
        m_modalView.Animation[BG_ANIM].normalizedTime = 1.0f;
        m_modalView.Animation[BG_ANIM].speed = -1.0f;
        m_modalView.Animation.Play(BG_ANIM);
        StartCoroutine(HideBackgroundCR());
    }

    IEnumerator HideBackgroundCR()
    {
        // m_showingBg stays true until the reverse clip ends, so Update cannot deactivate the root
        // in the middle of the animation.
        while (m_modalView.Animation.IsPlaying(BG_ANIM))
            yield return null;

        m_showingBg = false;
        m_hidingBg = false;
    }

    void ShowModal()
    {
        if (m_showingModal)
            return;

        m_showingModal = true;
        m_hidingBg = false;
        m_modalView.Animation[MODAL_ANIM].speed = 1.0f;
        m_modalView.Animation.Rewind(MODAL_ANIM);
        m_modalView.Animation.Play(MODAL_ANIM);

        DoctorAudio.Play("sfx_ui_buttonupgrades");
    }

    void HideModal()
    {
        if (!m_showingModal || m_hidingModal)
            return;

        m_hidingModal = true;
        m_modalView.Animation[MODAL_ANIM].normalizedTime = 1.0f;
        m_modalView.Animation[MODAL_ANIM].speed = -1.0f;
        m_modalView.Animation.Play(MODAL_ANIM);
        StartCoroutine(HideModalCR());
    }

    IEnumerator HideModalCR()
    {
        // m_showingModal is cleared only when the reverse clip ends, so the next queued message
        // waits for the out animation.
        while (m_modalView.Animation.IsPlaying(MODAL_ANIM))
            yield return null;

        m_showingModal = false;
        m_hidingModal = false;
    }
    #endregion
}
