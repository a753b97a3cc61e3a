/// <summary>
/// An entry of the game's remote operation log.
/// </summary>
public class LogglyEntry
{
	/// <summary>
	/// The online operations whose course is logged.
	/// </summary>
	public enum LoggedOperation
	{
		None,
		SplashScreenAuthentication,
		RestorePurchase,
		BuyGame
	}
}
