/// <summary>
/// The controls screen opened from the pause menu, where the input scheme is chosen.
/// </summary>
public class ControlsController : BaseController
{
    protected override string m_path
    {
        get { return UIManager.ViewPath.Controls; }
    }
}
