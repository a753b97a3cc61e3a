/// <summary>
/// Pause menu: pausing stops game time through TimeManager; retry and quit ask for confirmation
/// first.
/// </summary>
public class PauseController : BaseController
{
    protected override string m_path
    {
        get { return UIManager.ViewPath.Pause; }
    }

    /// <summary>
    /// Stops the race and opens the menu; the pause button's trigger calls it.
    /// </summary>
    public void Pause()
    {
        if (TimeManager.IsPaused)
        {
            return;
        }

        TimeManager.Pause(true);
        SetViewVisible(true);
    }

    internal void OnToggleSound(bool p_on)
    {
        UserProfilePersistence.Instance.SetMusic(p_on);
        AudioManager.SetMusic(p_on);
    }

    internal void OnToggleEffects(bool p_on)
    {
        UserProfilePersistence.Instance.SetSFX(p_on);
        AudioManager.SetSFX(p_on);
    }

    /// <summary>
    /// Closes the menu, stores the sound choices and lets the race go on.
    /// </summary>
    internal void OnResumeClick()
    {
        SetViewVisible(false);
        UserProfilePersistence.Instance.CommitProfile();
        TimeManager.Pause(false);
    }

    internal void OnRetryClick()
    {
        RRApplication.Instance.UI.Confirmation.Open(ConfirmationType.Retry);
    }

    internal void OnControlsClick()
    {
        RRApplication.Instance.UI.Controls.SetViewVisible(true);
    }

    internal void OnQuitClick()
    {
        RRApplication.Instance.UI.Confirmation.Open(ConfirmationType.Quit);
    }
}
