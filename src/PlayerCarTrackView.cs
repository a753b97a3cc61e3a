/// <summary>
/// The player's car on the track, always at the track's near end.
/// </summary>
public class PlayerCarTrackView : BaseCarTrackView
{
	/// <summary>
	/// Id of the car model the player drives.
	/// </summary>
	public string CarModelId { get; set; }
}
