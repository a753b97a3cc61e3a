using UnityEngine;

/// <summary>
/// Logs the course of an online operation: its start and how it finished.
/// </summary>
public static class LogglyOutputHandler
{
	private static LogglyEntry.LoggedOperation m_currentOperation;

	public static LogglyEntry.LoggedOperation CurrentOperation
	{
		get { return m_currentOperation; }
		set
		{
			m_currentOperation = value;
			Debug.Log("[Loggly] " + value + " started.");
		}
	}

	/// <summary>
	/// Logs a message under the current operation.
	/// </summary>
	public static void Log(string p_message)
	{
		Debug.Log("[Loggly] " + m_currentOperation + ": " + p_message);
	}

	public static void FinishOperation(bool p_success)
	{
		Debug.Log("[Loggly] " + m_currentOperation + (p_success ? " succeeded." : " failed."));
		m_currentOperation = LogglyEntry.LoggedOperation.None;
	}
}
