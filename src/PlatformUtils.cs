/// <summary>
/// What kind of device the game runs on; on this machine it is neither a TV nor an Android TV.
/// </summary>
public static class PlatformUtils
{
	public static bool IsTV
	{
		get { return false; }
	}

	public static bool IsAndroidTV
	{
		get { return false; }
	}
}
