/// <summary>
/// Asks whether to retry or quit the race; yes hands the question to RRApplication, no closes
/// the modal.
/// </summary>
public class ConfirmationModalController : BaseController
{
    private ConfirmationType m_type = ConfirmationType.None;

    protected override string m_path
    {
        get { return UIManager.ViewPath.Confirmation; }
    }

    protected new ConfirmationModal m_view
    {
        get { return base.m_view as ConfirmationModal; }
    }

    public void Open(ConfirmationType p_type)
    {
        m_type = p_type;
        if (m_view != null)
        {
            m_view.SetConfirmationType(p_type);
        }
        SetViewVisible(true);
    }

    internal void OnAnswerClick(bool p_yes)
    {
        ConfirmationType type = m_type;
        m_type = ConfirmationType.None;
        SetViewVisible(false);

        if (p_yes)
        {
            RRApplication.Instance.OnConfirmationClick(type);
        }
    }
}
