/*
 * SetState shows the on or off icon, then plays the named clip backward when on and forward when
 * off. It uses a UIAnimationComponent that is looked up on the same GameObject when first needed
 * and then cached.
 */
using UnityEngine;

public class ToggleHighlightHelper : MonoBehaviour
{
    public GameObject IconOnGO;
    public GameObject IconOffGO;
    public string ClipName = "slider_toggle_1";

    private UIAnimationComponent m_animComponent;
    private UIAnimationComponent AnimComponent
    {
        get
        {
            if (m_animComponent == null)
            {
                m_animComponent = GetComponent<UIAnimationComponent>();
            }
            return m_animComponent;
        }
    }

    public void SetState(bool p_isOn)
    {
        IconOnGO.SetActive(p_isOn);
        IconOffGO.SetActive(!p_isOn);

        if (p_isOn) {
            AnimComponent.PlayBackward1x(ClipName);
        } else {
            AnimComponent.PlayForward1x(ClipName);
        }
    }
}
