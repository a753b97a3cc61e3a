using System;
using UnityEngine;

/// <summary>
/// The game clock the scripts read. Pausing stops game time and tells the pause listeners, while
/// the engine's time goes on for the menus (their navigation waits in engine time); Reset resumes
/// at normal speed.
/// </summary>
public static class TimeManager
{
	private static event Action<bool> m_onPause;

	public static bool IsPaused { get; private set; }

	private static float m_pauseStart;
	private static float m_pausedTime;

	public static float deltaTime
	{
		get { return IsPaused ? 0f : Time.deltaTime; }
	}

	/// <summary>
	/// The engine's time less the time spent paused.
	/// </summary>
	public static float time
	{
		get { return (IsPaused ? m_pauseStart : Time.time) - m_pausedTime; }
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
		if (p_paused)
		{
			m_pauseStart = Time.time;
		}
		else
		{
			m_pausedTime += Time.time - m_pauseStart;
		}
		m_onPause.SafeCall(p_paused);
	}

	public static void Reset()
	{
		Pause(false);
		m_pausedTime = 0f;
		Time.timeScale = 1f;
	}
}
