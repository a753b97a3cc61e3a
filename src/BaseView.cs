using UnityEngine;

/// <summary>
/// Screen half of a controller and view pair; the controller hands itself over once it finds the
/// view.
/// </summary>
public class BaseView : MonoBehaviour
{
    protected BaseController m_controller;

    public void SetController(BaseController p_controller)
    {
        m_controller = p_controller;
    }
}
