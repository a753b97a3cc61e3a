/*
 * A confirmation dialog that shows a header for the kind of question asked and passes the yes or
 * no answer to its controller.
 */
using UnityEngine.UI;

public class ConfirmationModal : BaseView {

    public Text m_title;

    /// <summary>
    /// Casts the base controller with "as", so this is null when the view's controller is some
    /// other type.
    /// </summary>
    protected ConfirmationModalController m_controller { get { return base.m_controller as ConfirmationModalController; } }

    public void SetHeaderTitle(string p_text)
    {
        m_title.text = p_text;
    }

    public void OnYesClick()
    {
        m_controller.OnAnswerClick(true);
    }

    public void OnNoClick()
    {
        m_controller.OnAnswerClick(false);
    }

    /// <summary>
    /// A value outside the three listed cases leaves the header text as it was.
    /// </summary>
    internal void SetConfirmationType(ConfirmationType p_type)
    {
        switch (p_type)
        {
            case ConfirmationType.None:
                SetHeaderTitle(string.Empty);
                break;
            case ConfirmationType.Retry:
                SetHeaderTitle("RETRY");
                break;
            case ConfirmationType.Quit:
                SetHeaderTitle("QUIT");
                break;
        }
    }
}
