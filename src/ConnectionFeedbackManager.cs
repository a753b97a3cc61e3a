using UnityEngine;

/// <summary>
/// Tells the player that the game is waiting on an online service, and how the wait ended.
/// </summary>
public static class ConnectionFeedbackManager
{
	public static void ShowFullscreenFeedback()
	{
		Debug.Log("[ConnectionFeedback] Connecting (full screen)...");
	}

	public static void ShowSmallFeedback()
	{
		Debug.Log("[ConnectionFeedback] Connecting...");
	}

	/// <summary>
	/// Hides the feedback and tells whether the connection worked.
	/// </summary>
	public static void ReportConnectionResult(bool p_success)
	{
		Debug.Log("[ConnectionFeedback] " + (p_success ? "Connected." : "Connection failed."));
	}
}
