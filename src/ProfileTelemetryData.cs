/*
 * Serializable session telemetry whose copy constructor leaves every field at its default when
 * given null.
 */
using System;

[Serializable]
public class ProfileTelemetryData
{
	public long SessionStartedTicks;
	public long SessionStoppedTicks;
	public bool SessionRunning;
	public int SessionRaceCount;

	public ProfileTelemetryData() {}

	public ProfileTelemetryData(ProfileTelemetryData p_other)
	{
		if (p_other == null) return;

		SessionStartedTicks = p_other.SessionStartedTicks;
		SessionStoppedTicks = p_other.SessionStoppedTicks;
		SessionRunning = p_other.SessionRunning;
		SessionRaceCount = p_other.SessionRaceCount;
	}
}
