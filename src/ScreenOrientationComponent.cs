using UnityEngine;

/// <summary>
/// Base for components that adapt to the device's orientation: OnOrientationChange runs on Start
/// and again whenever the orientation changes.
/// </summary>
public class ScreenOrientationComponent : MonoBehaviour
{
    private DeviceOrientation m_orientation;

    protected virtual void Start()
    {
        m_orientation = Input.deviceOrientation;
        OnOrientationChange(m_orientation);
    }

    protected virtual void Update()
    {
        if (Input.deviceOrientation != m_orientation)
        {
            m_orientation = Input.deviceOrientation;
            OnOrientationChange(m_orientation);
        }
    }

    protected virtual void OnOrientationChange(DeviceOrientation p_newOrientation)
    {
    }
}
