using UnityEngine;

/// <summary>
/// Switches the pixel (retro) camera on and off; it starts as the profile has it.
/// </summary>
public class CameraModeController : MonoBehaviour
{
    [SerializeField]
    private GameObject m_pixelCamera;

    private void Start()
    {
        EnablePixelCamera(UserProfilePersistence.Instance.UserProfile.PixelCameraOn);
    }

    public void EnablePixelCamera(bool p_value)
    {
        if (m_pixelCamera != null)
        {
            m_pixelCamera.SetActive(p_value);
        }
    }
}
