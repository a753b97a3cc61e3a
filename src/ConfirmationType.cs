/// <summary>
/// What a confirmation modal asks the player to confirm.
/// </summary>
public enum ConfirmationType
{
    None,
    Retry,
    Quit
}
