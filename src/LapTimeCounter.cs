using System.Collections.Generic;

/// <summary>
/// A car's race clock in game time: started when the car is let go, a lap time taken at each lap
/// change, stopped at the finish.
/// </summary>
public class LapTimeCounter
{
	private float m_startTime;

	private float m_stopTime;

	private bool m_running;

	private float m_lastLapMark;

	private List<float> m_lapTimes = new List<float>();

	public float TotalTime => (m_running ? TimeManager.time : m_stopTime) - m_startTime;

	public void StartTimer()
	{
		if (m_running)
		{
			return;
		}
		m_startTime = TimeManager.time;
		m_lastLapMark = 0f;
		m_lapTimes.Clear();
		m_running = true;
	}

	/// <summary>
	/// Records the time of the lap just finished.
	/// </summary>
	public void LapTimer()
	{
		if (!m_running)
		{
			return;
		}
		float total = TotalTime;
		m_lapTimes.Add(total - m_lastLapMark);
		m_lastLapMark = total;
	}

	public void StopTimer()
	{
		if (!m_running)
		{
			return;
		}
		m_stopTime = TimeManager.time;
		m_running = false;
	}
}
