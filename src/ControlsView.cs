/// <summary>
/// Typed view exposing the base controller as a ControlsController, or null otherwise.
/// </summary>
public class ControlsView : BaseView {

	protected ControlsController m_controller { get { return base.m_controller as ControlsController; } }
}
