/*
 * Runs the splash sequence once per process. After a short delay it shows connection feedback,
 * optionally waits for social authentication, then waits for the user profile to load, with each
 * wait bounded by a timeout. It then reports whether both steps succeeded, swaps the configured
 * objects and validates player items. On later runs, Start only swaps the objects, and the same
 * static flag gates quitting with Escape.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashScreenManager : MonoBehaviour
{
    public List<GameObject> EnableList;
    public List<GameObject> DisableList;

    /// <summary>
    /// Static, so it survives scene reloads and the full sequence runs only on the first pass.
    /// </summary>
    static bool m_played = false;

    class TimeoutHelper
    {
        float m_duration;
        float m_startTime;

        public void Start(float p_duration)
        {
            m_duration = p_duration;
            m_startTime = Time.time;
        }

        public bool HasTimedOut()
        {
            // Measured in scaled time, so the timeout stretches if the time scale is lowered.
            return (Time.time - m_startTime >= m_duration);
        }
    }

    const float TIMEOUT_SOCIAL_AUTH = 10f;
    const float TIMEOUT_PROFILE_LOAD = 16f;
    const float TIMEOUT_RECEIPT_VALIDATION = 3f;

    IEnumerator Start()
    {
        if (m_played)
        {
            DisableAll();
            EnableAll();
            yield break;
        }

        yield return new WaitForSeconds(0.25f);

        LogglyOutputHandler.CurrentOperation = LogglyEntry.LoggedOperation.SplashScreenAuthentication;
        ConnectionFeedbackManager.ShowFullscreenFeedback();

        bool connectionSuccess = true;
        TimeoutHelper timeout = new TimeoutHelper();

        // Socials auth
        bool doSocialAuth = true;
        // Defaults to enabled; a social auth timeout writes 0, so later launches skip this step
        // until the key is reset.
        doSocialAuth = PlayerPrefs.GetInt ("DoSocialAuth", 1) > 0;

        if(doSocialAuth)
        {
            timeout.Start(TIMEOUT_SOCIAL_AUTH);
            bool waitingSocialAuth = false;
            // If the user is already authenticated, the flag stays false and the wait loop below
            // is skipped.
            if (!SocialManager.Instance.IsAuthenticated)
            {
                waitingSocialAuth = true;
                SocialManager.Instance.Authenticate((bool p_success) =>
                    {
                        waitingSocialAuth = false;
                    });
            }

            while (waitingSocialAuth)
            {
                if (timeout.HasTimedOut())
                {
                    // Only a timeout counts as a failed connection here; an auth that completes
                    // does not, whatever its success flag says.
                    connectionSuccess = false;
                    PlayerPrefs.SetInt("DoSocialAuth", 0);
                    break;
                }

                yield return new WaitForSeconds(0.1f);
            }
        }

        // User Profile Load
        timeout.Start(TIMEOUT_PROFILE_LOAD);
        bool waitingUserProfile = true;
        UserProfilePersistence.Instance.Load((UserProfile p_profile) =>
        { 
            // A null profile marks the connection as failed, but the wait ends either way.
            if (p_profile == null)
                connectionSuccess = false;
            waitingUserProfile = false;
        });

        while (waitingUserProfile)
        {
            if (timeout.HasTimedOut())
            {
                connectionSuccess = false;
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }

        // Receipt
        bool receiptError = false;

        ConnectionFeedbackManager.ReportConnectionResult(connectionSuccess);
        LogglyOutputHandler.FinishOperation(!receiptError);

        yield return new WaitForSeconds(0.5f);

        DisableAll();
        EnableAll();

        // Validates (and fixes) the player items definition
        PlayerItemValidator.Validate(true);    

        // Set only at the end, so Escape quits only after the sequence has finished.
        m_played = true;
    }

    void Update()
    {
        if (m_played && Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void EnableAll()
    {
        for (int i = 0; i < EnableList.Count; i++)
            EnableList[i].SetActive(true);
    }

    void DisableAll()
    {
        for (int i = 0; i < DisableList.Count; i++)
            DisableList[i].SetActive(false);
    }
}
