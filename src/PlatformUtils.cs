/// <summary>
/// What kind of device the game runs on; on this machine it is not an Android TV.
/// </summary>
public static class PlatformUtils
{
	public static bool IsAndroidTV
	{
		get { return false; }
	}
}
