using System.Reflection;

/// <summary>
/// The play-services event ids of HCAndroidConstants, found by the name they are declared under
/// (race, car, cup, upgrade or position); null when the game has no such event.
/// </summary>
public static class EventsDataHolder
{
	private static readonly string[] m_positionNames = { "first", "second", "third", "fourth", "fifth" };

	private static string GetEventID(string p_name)
	{
		FieldInfo field = typeof(HCAndroidConstants).GetField("event_" + p_name, BindingFlags.Public | BindingFlags.Static);
		return field == null ? null : (string)field.GetValue(null);
	}

	public static string GetStartedRaceEventID(string p_raceId)
	{
		return GetEventID("started_" + p_raceId);
	}

	public static string GetFinishedRaceEventID(string p_raceId)
	{
		return GetEventID("finished_" + p_raceId);
	}

	/// <summary>
	/// Only the first five places have an event.
	/// </summary>
	public static string GetFinishedRaceInPositionEventID(int p_position)
	{
		return p_position >= 1 && p_position <= m_positionNames.Length ? GetEventID("finished_in_" + m_positionNames[p_position - 1] + "_place") : null;
	}

	public static string GetRacedWithCarEventID(string p_carId)
	{
		return GetEventID("raced_with_" + p_carId);
	}

	public static string GetUnlockedCarEventID(string p_carId)
	{
		return GetEventID("unlocked_car_" + p_carId);
	}

	/// <summary>
	/// Cups are named by their id without its order prefix ("02_brazil" is "brazil").
	/// </summary>
	public static string GetUnlockedCupEventID(string p_cupId)
	{
		return p_cupId == null ? null : GetEventID("unlocked_cup_" + p_cupId.Substring(p_cupId.IndexOf('_') + 1));
	}

	public static string GetInstalledUpgradeEventID(string p_upgradeId)
	{
		return GetEventID("installed_upgrade_" + p_upgradeId);
	}

	public static string GetOutOfFuelEventID()
	{
		return HCAndroidConstants.event_out_of_fuel;
	}

	public static string GetQuitDuringRaceEventID()
	{
		return HCAndroidConstants.event_quit_the_race;
	}

	public static string GetRetryDuringRaceEventID()
	{
		return HCAndroidConstants.event_retry_the_race_during_it;
	}
}
