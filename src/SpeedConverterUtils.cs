/// <summary>
/// The units a speed is shown in.
/// </summary>
public static class SpeedConverterUtils
{
	public enum SpeedUnity
	{
		MilesPerHour = 1
	}
}
