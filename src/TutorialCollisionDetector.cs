/*
 * When the player's car enters this trigger, this fires a named "_call" trigger in the in-game UI.
 * After a delay it fires a second one, and it can remove itself after that.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TutorialCollisionDetector : MonoBehaviour
{
    [SerializeField]
    private string m_animationCallIn;
    [SerializeField]
    private string m_animationCallOut;
    [SerializeField]
    private float m_timeToCallOut;
    [SerializeField]
    private bool m_callOnce;

    private CallManager m_callManager;

    private void Awake()
    {
        if (string.IsNullOrEmpty(m_animationCallIn) && string.IsNullOrEmpty(m_animationCallOut))
        {
            Destroy(this);
            return;
        }
    }

    private void Start()
    {
        Transform ui = RRApplication.Instance.UI.IngameUITransform;
        if (ui == null)
        {
            Destroy(this);
            return;
        }

        // The manager is built once here, so only UI triggers present at Start can be called.
        m_callManager = new CallManager(ui.gameObject);
    }

    private void OnTriggerEnter(Collider p_collider)
    {
        CarCollidable car = p_collider.GetComponent<CarCollidable>();
        if (car != null && car.View.Controller.IsPlayer)
        {
            m_callManager.Call(m_animationCallIn);
            // Each entry schedules its own call-out, so repeated entries fire it several times.
            Invoke("CallOut", m_timeToCallOut);
        }
    }

    private void CallOut()
    {
        m_callManager.Call(m_animationCallOut);

        if (m_callOnce)
        {
            Destroy(this);
        }
    }
}
