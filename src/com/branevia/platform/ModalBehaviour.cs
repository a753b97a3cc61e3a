namespace com.branevia.platform
{
	/// <summary>
	/// Buttons a modal offers; a modal's priority is queued by this value.
	/// </summary>
	public enum ModalBehaviour
	{
		OneButton = 1
	}
}
