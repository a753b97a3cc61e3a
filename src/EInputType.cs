/// <summary>
/// The control schemes the player can pick; the remote and TV ones belong to those platforms.
/// </summary>
public enum EInputType
{
	Classic1,
	Classic2,
	AutoAccelerate1,
	AutoAccelerate2,
	AutoAccelerate3,
	Tilt1,
	Tilt2,
	Controller,
	Tv,
	AndroidRemoteClassic1,
	AndroidRemoteAutoAccelerate1,
	AndroidRemoteAutoAccelerate2,
	AppleRemoteAutoAccelerate1,
	AppleRemoteTilt1,
	AppleRemoteTilt2
}
