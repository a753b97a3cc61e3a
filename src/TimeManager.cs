using System;
using UnityEngine;

/// <summary>
/// The game clock the scripts read. Pausing stops game time and tells the pause listeners;
/// Reset resumes at normal speed.
/// </summary>
public static class TimeManager
{
	private static event Action<bool> m_onPause;

	public static bool IsPaused { get; private set; }

	public static float deltaTime
	{
		get { return Time.deltaTime; }
	}

	public static float time
	{
		get { return Time.time; }
	}

	public static void AddPauseListener(Action<bool> p_listener)
	{
		m_onPause += p_listener;
	}

	public static void RemovePauseListener(Action<bool> p_listener)
	{
		m_onPause -= p_listener;
	}

	/// <summary>
	/// Listeners hear only changes of the pause state.
	/// </summary>
	public static void Pause(bool p_paused)
	{
		if (IsPaused == p_paused)
		{
			return;
		}
		IsPaused = p_paused;
		Time.timeScale = p_paused ? 0f : 1f;
		m_onPause.SafeCall(p_paused);
	}

	public static void Reset()
	{
		Pause(false);
		Time.timeScale = 1f;
	}
}
