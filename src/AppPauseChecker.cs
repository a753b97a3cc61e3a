/*
 * Saves the user profile when the application is paused, but only after Start has run. m_active
 * stays false until then, so pause events before it are ignored.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AppPauseChecker : MonoBehaviour
{
    private bool m_active;

    private void Start()
    {
        m_active = true;
    }

    private void OnApplicationPause(bool p_paused)
    {
        if (!m_active) return;

        if (p_paused)
        {
            UserProfilePersistence.Instance.CommitProfile();
        }
    }

    private IEnumerator LoadMapCR()
    {
        yield return new WaitForEndOfFrame();

        LoadingManager.LoadScene(EProjectScene.Map);
    }
}
