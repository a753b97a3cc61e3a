/*
 * Rescales the object along the chosen axes by the screen's width-to-height ratio times
 * m_scaleFactor, whenever the base orientation component reports an orientation change.
 */
using UnityEngine;

public class AspectRatioScaler : ScreenOrientationComponent
{
    [SerializeField]
    private bool m_scaleX = true;
    [SerializeField]
    private bool m_scaleY;
    [SerializeField]
    private bool m_scaleZ;
    [SerializeField]
    private float m_scaleFactor = 1f;

    protected override void OnOrientationChange(DeviceOrientation p_newOrientation)
    {
        base.OnOrientationChange(p_newOrientation);

        // For example, 1920x1080 with a factor of 1 gives about 1.78, and unselected axes stay at
        // 1.
        float aspect = ((float)Screen.width / (float)Screen.height) * m_scaleFactor;

        Vector3 scaling = new Vector3(m_scaleX ? aspect : 1f,
                                      m_scaleY ? aspect : 1f,
                                      m_scaleZ ? aspect : 1f);
        transform.localScale = scaling;
    }
}
