using UnityEngine;

/// <summary>
/// Logic half of a controller and view pair. On Start it finds its view at m_path under the
/// in-game UI and hands itself to it.
/// </summary>
public abstract class BaseController : MonoBehaviour
{
    protected BaseView m_view { get; private set; }

    /// <summary>
    /// Path of the view's GameObject under the in-game UI.
    /// </summary>
    protected abstract string m_path { get; }

    protected virtual void Start()
    {
        Transform ui = RRApplication.Instance != null ? RRApplication.Instance.UI.IngameUITransform : null;
        Transform viewTransform = ui != null ? ui.Find(m_path) : null;
        if (viewTransform == null)
        {
            Debug.LogWarning("[" + GetType().Name + "] No view found at " + m_path);
            return;
        }

        m_view = viewTransform.GetComponent<BaseView>();
        if (m_view != null)
        {
            m_view.SetController(this);
        }
    }

    /// <summary>
    /// Shows or hides the view's GameObject.
    /// </summary>
    public void SetViewVisible(bool p_show)
    {
        if (m_view != null)
        {
            m_view.gameObject.SetActive(p_show);
        }
    }
}
