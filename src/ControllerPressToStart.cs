/*
 * Lets a controller press the Button on this object. A NavActionSet polled every Update calls back
 * into this listener. Confirm, option, extra and start each invoke the button's onClick, while
 * directions, cancel and bumpers do nothing.
 */
using Branevia.HorizonChase.UINavigation.Helper;
using UnityEngine;
using UnityEngine.UI;

public class ControllerPressToStart : MonoBehaviour, INavListener
{
    private NavActionSet m_actionSet;
    private Button m_button;

    private void Awake()
    {
        m_actionSet = new NavActionSet();
        m_actionSet.AddListener(this);

        // Without a Button here, the presses are ignored.
        m_button = GetComponent<Button>();
    }

    private void Update()
    {
        m_actionSet.CheckActions();
    }

    private void OnDestroy()
    {
        // Unregisters so that the set no longer calls into a destroyed component.
        m_actionSet.RemoveListener(this);
    }

    private void OnPressButton()
    {
        if (m_button != null)
        {
            m_button.onClick.Invoke();
        }
    }

    #region INavListener

    public void OnNavUp()
    {
    }

    public void OnNavDown()
    {
    }

    public void OnNavLeft()
    {
    }

    public void OnNavRight()
    {
    }

    public void OnNavConfirm()
    {
        OnPressButton();
    }

    public void OnNavCancel()
    {
    }

    public void OnNavOption()
    {
        OnPressButton();
    }

    public void OnNavExtra()
    {
        OnPressButton();
    }

    public void OnNavStart()
    {
        OnPressButton();
    }

    public void OnNavLeftBumper()
    {
    }

    public void OnNavRightBumper()
    {
    }

    #endregion
}
