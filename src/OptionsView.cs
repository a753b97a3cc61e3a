/*
 * Syncs the options screen with the saved user profile and writes changes back. Each pair of
 * EventTriggers forms an on/off button. When a saved setting disagrees with the visible trigger,
 * that trigger is clicked in code so its configured actions run. The change handlers store values
 * in UserProfilePersistence and apply audio and retro-camera changes at once. The profile is
 * committed on every enable after the first and on every disable, and a Facebook login listener is
 * held only while enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OptionsView : MonoBehaviour
{
    #region inspector references
    
    public EventTrigger m_musicOnTrigger;
    public EventTrigger m_musicOffTrigger;
    public EventTrigger m_SFXOnTrigger;
    public EventTrigger m_SFXOffTrigger;

    public EventTrigger m_speechOnTrigger;
    public EventTrigger m_speechOffTrigger;

    /// <summary>
    /// Shown when at least one of the classic tune or pixel camera unlockables is unlocked.
    /// </summary>
    public GameObject m_secretBar;
    public GameObject m_classicTuneButton;
    public GameObject m_retroModeButton;

    public EventTrigger m_classicTuneOnTrigger;
    public EventTrigger m_classicTuneOffTrigger;

    public EventTrigger m_retroModeOnTrigger;
    public EventTrigger m_retroModeOffTrigger;

    public GameObject m_facebookConnectButton;
    public GameObject m_facebookDisconnectButton;
    public GameObject m_restorePurchaseButton;

    #endregion

    // required because we dont't want to set the options buttons on the first time we enter the view
    private bool m_secondTime;

    private void OnEnable()
    {
        // The first enable only sets the flag. No buttons are synced, no listener is added and
        // nothing is committed. The following OnDisable's unsubscribe of a handler that was never
        // added has no effect.
        if (!m_secondTime)
        {
            m_secondTime = true;
            return;
        }

        SetMusicButton();
        SetSFXButton();
        SetSpeechButton();

        if (m_secretBar != null)
        {
            UserProfile profile = UserProfilePersistence.Instance.UserProfile;
            if (profile.ClassicTuneUnlockable.Unlocked || 
                profile.PixelCameraUnlockable.Unlocked )
            {
                m_secretBar.SetActive(true);
                // The bar opens when either item is unlocked, so each setter hides its own button
                // while its item is still locked.
                SetClassicTuneButton();
                SetRetroModeButton();
            }
        }

        // Sets the buttons from the current login state; OnFacebookLogin updates them if a login
        // completes while the screen is open.
        bool isLoggedIn = FacebookManager.Instance.IsLoggedIn;
        if(m_facebookConnectButton != null)
        {
            m_facebookConnectButton.SetActive(!isLoggedIn);
        }
        if(m_facebookDisconnectButton != null)
        {
            m_facebookDisconnectButton.SetActive(isLoggedIn);
        }
        // Added on each enable after the first and removed in OnDisable, so it is not added twice.
        FacebookManager.Instance.OnLogin += OnFacebookLogin;

        UserProfilePersistence.Instance.CommitProfile();
    }

    /// <summary>
    /// Closing the options stores the choices made in them.
    /// </summary>
    private void OnDisable()
    {
        FacebookManager.Instance.OnLogin -= OnFacebookLogin;
        UserProfilePersistence.Instance.CommitProfile();
    }

    /// <summary>
    /// Both triggers must be set. When the profile says off and the on trigger's object is active,
    /// that trigger is clicked. When it says on and the off trigger is active, the off trigger is
    /// clicked. Otherwise nothing happens. Clicking runs the trigger's configured PointerClick
    /// actions, the same path as a tap.
    /// </summary>
    private void SetSpeechButton()
    {
        if (m_speechOnTrigger == null || m_speechOffTrigger == null) { return; }

        if (!UserProfilePersistence.Instance.UserProfile.SpeechOn)
        {
            if (m_speechOnTrigger.gameObject.activeSelf)
            {
                m_speechOnTrigger.OnPointerClick(null);
            }
        }
        else if (m_speechOffTrigger.gameObject.activeSelf)
        {
            m_speechOffTrigger.OnPointerClick(null);
        }
    }

    /// <summary>
    /// Same pattern as SetSpeechButton, driven by MusicOn.
    /// </summary>
    private void SetMusicButton()
    {
        if (m_musicOnTrigger == null || m_musicOffTrigger == null) { return; }

        if (!UserProfilePersistence.Instance.UserProfile.MusicOn)
        {
            if (m_musicOnTrigger.gameObject.activeSelf)
            {
                m_musicOnTrigger.OnPointerClick(null);
            }
        }
        else if (m_musicOffTrigger.gameObject.activeSelf)
        {
            m_musicOffTrigger.OnPointerClick(null);
        }
    }

    /// <summary>
    /// Same pattern as SetSpeechButton, driven by SFXOn.
    /// </summary>
    private void SetSFXButton()
    {
        if (m_SFXOnTrigger == null || m_SFXOffTrigger == null) { return; }

        if (!UserProfilePersistence.Instance.UserProfile.SFXOn)
        {
            if (m_SFXOnTrigger.gameObject.activeSelf)
            {
                m_SFXOnTrigger.OnPointerClick(null);
            }
        }
        else if (m_SFXOffTrigger.gameObject.activeSelf)
        {
            m_SFXOffTrigger.OnPointerClick(null);
        }
    }

    /// <summary>
    /// Unlike the audio setters, this also hides its button and returns when the item is still
    /// locked.
    /// </summary>
    private void SetClassicTuneButton()
    {
        if (m_classicTuneOnTrigger == null || m_classicTuneOffTrigger == null) { return; }

        // remove classic tune button if player didn't unlock it
        if (!UserProfilePersistence.Instance.UserProfile.ClassicTuneUnlockable.Unlocked)
        {
            m_classicTuneButton.SetActive(false);
            return;
        }

        if (!UserProfilePersistence.Instance.UserProfile.ClassicTuneOn)
        {
            if (m_classicTuneOnTrigger.gameObject.activeSelf)
            {
                m_classicTuneOnTrigger.OnPointerClick(null);
            }
        }
        else if (m_classicTuneOffTrigger.gameObject.activeSelf)
        {
            m_classicTuneOffTrigger.OnPointerClick(null);
        }
    }

    /// <summary>
    /// Same as SetClassicTuneButton, using the pixel camera unlockable and setting.
    /// </summary>
    private void SetRetroModeButton()
    {
        if (m_retroModeOnTrigger == null || m_retroModeOffTrigger == null) { return; }

        // remove retro mode button if player didn't unlock it
        if (!UserProfilePersistence.Instance.UserProfile.PixelCameraUnlockable.Unlocked)
        {
            m_retroModeButton.SetActive(false);
            return;
        }

        if (!UserProfilePersistence.Instance.UserProfile.PixelCameraOn)
        {
            if (m_retroModeOnTrigger.gameObject.activeSelf)
            {
                m_retroModeOnTrigger.OnPointerClick(null);
            }
        }
        else if (m_retroModeOffTrigger.gameObject.activeSelf)
        {
            m_retroModeOffTrigger.OnPointerClick(null);
        }
    }

    /// <summary>
    /// Applied to AudioManager at once, so the change is heard before the profile is committed.
    /// </summary>
    public void OnMusicChange(bool p_value)
    {
        UserProfilePersistence.Instance.SetMusic(p_value);

        AudioManager.SetMusic(p_value);
    }

    public void OnSFXChange(bool p_value)
    {
        UserProfilePersistence.Instance.SetSFX(p_value);

        AudioManager.SetSFX(p_value);
    }

    /// <summary>
    /// Only stored in the profile; nothing here applies it right away.
    /// </summary>
    public void OnSpeechChange(bool p_value)
    {
        UserProfilePersistence.Instance.SetSpeech(p_value);
    }

    public void OnClassicTuneChange(bool p_value)
    {
        UserProfilePersistence.Instance.SetClassicTuneOn(p_value);
    }

    /// <summary>
    /// A map and an application instance may each exist; every one that is present gets the new
    /// camera setting.
    /// </summary>
    public void OnRetroModeChange(bool p_value)
    {
        UserProfilePersistence.Instance.SetPixelCameraEnabled(p_value);

        if (RRMap.Instance != null)
        {
            RRMap.Instance.CameraMode.EnablePixelCamera(p_value);
        }

        if (RRApplication.Instance != null)
        {
            RRApplication.Instance.CameraMode.EnablePixelCamera(p_value);
        }
    }

    public void OnFacebookConnectPressed()
    {
        FacebookManager.Instance.LoginToFacebook();
    }

    /// <summary>
    /// No logout event is subscribed, so the buttons are swapped directly after the logout call.
    /// </summary>
    public void OnFacebookDisconnectPressed()
    {
        FacebookManager.Instance.LogoutFromFacebook();
        m_facebookConnectButton.SetActive(true);
        m_facebookDisconnectButton.SetActive(false);
    }

    /// <summary>
    /// Runs through FacebookManager.OnLogin while the view is enabled.
    /// </summary>
    public void OnFacebookLogin()
    {
        m_facebookConnectButton.SetActive(false);
        m_facebookDisconnectButton.SetActive(true);
    }
}
