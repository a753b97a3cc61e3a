/*
 * Singleton that owns the navigation contexts, polls NavActionSet each frame and forwards input to
 * whichever context has focus. Awake gathers every UINavContext under the scene root and links
 * each one back to this manager. Activation waits for the activation-complete events hooked in
 * Start, or for an existing RRScene, and then m_initialContext is activated. A switch runs through
 * ActivateContextCR: the old context is deactivated at once, and the new one is held as pending
 * until a delay passes before it gains focus and input. Device attach and detach events turn
 * control highlighting on and off in the active context.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using InControl;
using Branevia.HorizonChase.UINavigation.Helper;

namespace Branevia.HorizonChase.UINavigation.Context
{
    /// <summary>
    /// Registers players, hooks up events, and controls which
    /// context has focus.
    /// </summary>
    public class UINavContextManager : MonoBehaviour
    {
        /// <summary>
        /// The first instance to wake; later ones remove themselves in Awake.
        /// </summary>
        private static UINavContextManager m_instance;

        [SerializeField]
        private List<UINavContext> m_contexts;
        [SerializeField]
        private float m_contextChangeDelay = 0.4f;
        [SerializeField]
        private UINavContext m_initialContext;

        /// <summary>
        /// Static, so the connection state carries over from one manager to the next.
        /// </summary>
        private static bool m_gamepadConnected;
        private bool m_forceHighlighting;

        private UINavContext m_activeContext;
        private UINavContext m_previousContext;
        /// <summary>
        /// Set during the delay of a switch, so DeactivateCurrentContext can record it as previous
        /// if the switch is cancelled.
        /// </summary>
        private UINavContext m_pendingContext;

        private NavActionSet m_navActions;

        private EventSystem m_eventSystem;
        /// <summary>
        /// False until ActivateManager runs; while false, no input is polled and both ChangeContext
        /// and DeactivateCurrentContext do nothing.
        /// </summary>
        private bool m_active;
        
        public static UINavContextManager Instance
        {
            get { return m_instance; }
        }

        public bool IsActive
        {
            get { return m_active; }
        }

        public UINavContext ActiveContext
        {
            get { return m_activeContext; }
        }

        public UINavContextId ActiveContextId
        {
            get
            {
                if (m_activeContext == null)
                {
                    return UINavContextId.None;
                }
                return m_activeContext.Id;
            }
        }

        public UINavContext PreviousContext
        {
            get { return m_previousContext; }
        }

        public UINavContextId PreviousContextId
        {
            get
            {
                if (m_previousContext == null)
                {
                    return UINavContextId.None;
                }
                return m_previousContext.Id;
            }
        }

        /// <summary>
        /// Looked up lazily and cached on first read.
        /// </summary>
        public EventSystem ActiveEventSystem
        {
            get
            {
                if (m_eventSystem == null)
                {
                    m_eventSystem = FindObjectOfType<EventSystem>();
                }

                return m_eventSystem;
            }
        }

        private bool ActivateControlHighlighting
        {
            get { return m_forceHighlighting || m_gamepadConnected; }
        }

        private void Awake()
        {
            if (m_instance != null)
            {
                // Destroy(this) removes only this component and leaves its GameObject in place.
                Destroy(this);
                return;
            }

            m_instance = this;

            // The highlights are on while a pad is attached.
            InputManager.OnDeviceAttached += OnDeviceAttached;
            InputManager.OnDeviceDetached += OnDeviceDetached;
            // Covers devices already attached before the events were hooked.
            if (InputManager.Devices.Count > 0)
            {
                OnGamepadConnected();
            }

            m_navActions = new NavActionSet();

            // Passing true includes contexts on inactive objects; Union keeps the serialized
            // entries first and drops duplicates, so a context both listed in the inspector and
            // found in the hierarchy is linked only once.
            List<UINavContext> allContexts = new List<UINavContext>(transform.root.GetComponentsInChildren<UINavContext>(true));
            m_contexts = new List<UINavContext>(m_contexts.Union(allContexts));

            for (int i = 0; i < m_contexts.Count; i++)
            {
                m_contexts[i].SetManager(this);
            }
        }

        /// <summary>
        /// Activation waits for the UI initialization helpers to report completion; when an RRScene
        /// instance exists, it starts straight away.
        /// </summary>
        private void Start()
        {
            if (RRMap.Instance != null)
            {
                RRMap.Instance.UIInitHelper.OnActivationComplete += ActivateManager;
            }

            if (RRApplication.Instance != null)
            {
                RRApplication.Instance.UIInitHelper.OnActivationComplete += ActivateManager;
            }

            if (RRScene.Instance != null)
            {
                ActivateManager();
            }
        }

        private void OnDestroy()
        {
            if (RRMap.Instance != null)
            {
                RRMap.Instance.UIInitHelper.OnActivationComplete -= ActivateManager;
            }

            if (RRApplication.Instance != null)
            {
                RRApplication.Instance.UIInitHelper.OnActivationComplete -= ActivateManager;
            }

            if (m_instance == this)
            {
                m_instance = null;
                InputManager.OnDeviceAttached -= OnDeviceAttached;
                InputManager.OnDeviceDetached -= OnDeviceDetached;
            }
        }

        private void OnDeviceAttached(InputDevice p_device)
        {
            OnGamepadConnected();
        }

        private void OnDeviceDetached(InputDevice p_device)
        {
            OnGamepadDisconnected();
        }

        /// <summary>
        /// Activates the initial context through the coroutine with zero delay; if it is null, no
        /// context ends up active.
        /// </summary>
        private void ActivateManager()
        {
            m_active = true;
            StartCoroutine(ActivateContextCR(m_initialContext, 0f));
        }

        private void Update()
        {
            if (IsActive)
            {
                m_navActions.CheckActions();
            }
        }

        public void OnGamepadConnected()
        {
            // Highlights are switched on only on the change from disconnected to connected, so
            // repeated attach events do not register them again.
            if (m_gamepadConnected == false && m_activeContext != null)
            {
                m_activeContext.ActivateControlHighlights();
            }

            m_gamepadConnected = true;
        }

        public void OnGamepadDisconnected()
        {
            // Any detach event clears the flag and turns highlights off in the active context.
            m_gamepadConnected = false;

            if (m_activeContext != null)
            {
                m_activeContext.DeactivateControlHighlights();
            }
        }

        /// <summary>
        /// With no context active, the context of a pending switch becomes the previous one, so a
        /// switch that cancels it can still be reverted to it.
        /// </summary>
        public void DeactivateCurrentContext()
        {
            if (IsActive == false)
            {
                return;
            }

            if (m_activeContext != null)
            {
                m_activeContext.OnDeactivation();
                // Removing the listener stops input from reaching the context that just lost
                // focus.
                m_navActions.RemoveListener(m_activeContext);
            }

            m_previousContext = m_activeContext != null ? m_activeContext : m_pendingContext;
            m_activeContext = null;
        }

        /// <summary>
        /// Runs through ChangeContext, so the normal delay applies; nothing happens when there is
        /// no previous context or it is already active.
        /// </summary>
        public void RevertContext()
        {
            if (m_previousContext != null && m_previousContext != m_activeContext)
            {
                ChangeContext(m_previousContext.Id);
            }
        }

        public void ChangeContext(UINavContextId p_contextId, float p_delayOverride = -1)
        {
            if (IsActive == false)
            {
                return;
            }

            // Only the first context with a matching id is used; an unknown id leaves the current
            // state untouched.
            for (int i = 0; i < m_contexts.Count; i++)
            {
                if (m_contexts[i].Id == p_contextId)
                {
                    // Cancels a switch still waiting out its delay; DeactivateCurrentContext then
                    // records that switch's context as previous.
                    StopAllCoroutines();

                    // A negative override selects the configured delay: -1 gives
                    // m_contextChangeDelay (0.4 by default), while 0 waits no time at all.
                    float delay = p_delayOverride >= 0 ? p_delayOverride : m_contextChangeDelay;
                    StartCoroutine(ActivateContextCR(m_contexts[i], delay));

                    break;
                }
            }
        }

        private IEnumerator ActivateContextCR(UINavContext p_context, float p_delay)
        {
            // During the wait no context is active, so input polled in the meantime reaches no
            // listener.
            DeactivateCurrentContext();
            m_pendingContext = p_context;

            yield return new WaitForSeconds(p_delay);

            m_pendingContext = null;
            m_activeContext = p_context;
            if (m_activeContext != null)
            {
                // OnActivation runs before the listener is added, so the context is set up before
                // it can receive input.
                m_activeContext.OnActivation(ActivateControlHighlighting);
                m_navActions.AddListener(m_activeContext);
            }
        }
    }
}
