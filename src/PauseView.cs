/*
 * Relays pause-menu button events to the view's PauseController. Each handler calls the matching
 * controller method, passing true or false for the sound and effects on/off buttons.
 */
using UnityEngine;

public class PauseView : BaseView
{
    /// <summary>
    /// The as cast yields null when the base controller is not a PauseController.
    /// </summary>
    protected PauseController m_controller { get { return base.m_controller as PauseController; } }

    public void OnToggleSoundOn()
    {
        m_controller.OnToggleSound(true);
    }

    public void OnToggleSoundOff()
    {
        m_controller.OnToggleSound(false);
    }

    public void OnToggleEffectsOn()
    {
        m_controller.OnToggleEffects(true);
    }

    public void OnToggleEffectsOff()
    {
        m_controller.OnToggleEffects(false);
    }

    public void OnResumeClick()
    {
        m_controller.OnResumeClick();
    }

    public void OnRetryClick()
    {
        m_controller.OnRetryClick();
    }

    public void OnControlsClick()
    {
        m_controller.OnControlsClick();
    }

    public void OnQuitClick()
    {
        m_controller.OnQuitClick();
    }
}
