/*
 * Maps the game's achievements to their play-services ids, and each cup to its pair of completed
 * and 100 achievements. GetAchievementId reads the id table. The cup lookups strip the order
 * prefix up to the first underscore, then pick index 0 or 1 from the cup's pair. Unknown types
 * give an empty string, and unknown or null cup ids give None.
 */
using System.Collections.Generic;

/// <summary>
/// The play-services achievements and their ids in HCAndroidConstants; cup achievements are looked up
/// by the cup's id without its order prefix ("01_california" is "california").
/// </summary>
public static class AchievementDataHolder
{
	/// <summary>
	/// None has no id and is what the cup lookups return when no cup matches.
	/// </summary>
	public enum AchievementType
	{
		None,
		CaliforniaCompleted,
		ChileCompleted,
		BrazilCompleted,
		SouthAfricaCompleted,
		GreeceCompleted,
		IcelandCompleted,
		UnitedArabEmiratesCompleted,
		IndiaCompleted,
		AustraliaCompleted,
		HawaiiCompleted,
		California100,
		Chile100,
		Brazil100,
		SouthAfrica100,
		Greece100,
		Iceland100,
		UnitedArabEmirates100,
		India100,
		Australia100,
		Hawaii100,
		OSTUnlocked,
		ExplorerUnlocked,
		RetroUnlocked,
		NotASingleScratch,
		FullSpeedAhead,
		RoomForImprovements
	}

	/// <summary>
	/// Every type except None has an id here, so GetAchievementId returns an empty string only for
	/// None.
	/// </summary>
	private static readonly Dictionary<AchievementType, string> m_achievementIds = new Dictionary<AchievementType, string>
	{
		{ AchievementType.CaliforniaCompleted, HCAndroidConstants.achievement_california_completed },
		{ AchievementType.ChileCompleted, HCAndroidConstants.achievement_chile_completed },
		{ AchievementType.BrazilCompleted, HCAndroidConstants.achievement_brazil_completed },
		{ AchievementType.SouthAfricaCompleted, HCAndroidConstants.achievement_south_africa_completed },
		{ AchievementType.GreeceCompleted, HCAndroidConstants.achievement_greece_completed },
		{ AchievementType.IcelandCompleted, HCAndroidConstants.achievement_iceland_completed },
		{ AchievementType.UnitedArabEmiratesCompleted, HCAndroidConstants.achievement_united_arab_emirates_completed },
		{ AchievementType.IndiaCompleted, HCAndroidConstants.achievement_india_completed },
		{ AchievementType.AustraliaCompleted, HCAndroidConstants.achievement_australia_completed },
		{ AchievementType.HawaiiCompleted, HCAndroidConstants.achievement_hawaii_completed },
		{ AchievementType.California100, HCAndroidConstants.achievement_california_dreamer },
		{ AchievementType.Chile100, HCAndroidConstants.achievement_carmnre_taster },
		{ AchievementType.Brazil100, HCAndroidConstants.achievement_driver_from_ipanema },
		{ AchievementType.SouthAfrica100, HCAndroidConstants.achievement_great_scott },
		{ AchievementType.Greece100, HCAndroidConstants.achievement_god_of_roads },
		{ AchievementType.Iceland100, HCAndroidConstants.achievement_the_iceman },
		{ AchievementType.UnitedArabEmirates100, HCAndroidConstants.achievement_sheikh_it_off },
		{ AchievementType.India100, HCAndroidConstants.achievement_bollywood_star },
		{ AchievementType.Australia100, HCAndroidConstants.achievement_marsupial },
		{ AchievementType.Hawaii100, HCAndroidConstants.achievement_kahuna },
		{ AchievementType.OSTUnlocked, HCAndroidConstants.achievement_barrys_legacy },
		{ AchievementType.ExplorerUnlocked, HCAndroidConstants.achievement_pathfinder },
		{ AchievementType.RetroUnlocked, HCAndroidConstants.achievement_retro_head },
		{ AchievementType.NotASingleScratch, HCAndroidConstants.achievement_not_a_single_scratch },
		{ AchievementType.FullSpeedAhead, HCAndroidConstants.achievement_track_legend },
		{ AchievementType.RoomForImprovements, HCAndroidConstants.achievement_even_better }
	};

	/// <summary>
	/// Each array holds the completed achievement at index 0 and the 100 achievement at index 1,
	/// the order GetCupAchievement's index relies on. The keys are cup ids without the order
	/// prefix.
	/// </summary>
	private static readonly Dictionary<string, AchievementType[]> m_cupAchievements = new Dictionary<string, AchievementType[]>
	{
		{ "california", new[] { AchievementType.CaliforniaCompleted, AchievementType.California100 } },
		{ "chile", new[] { AchievementType.ChileCompleted, AchievementType.Chile100 } },
		{ "brazil", new[] { AchievementType.BrazilCompleted, AchievementType.Brazil100 } },
		{ "south_africa", new[] { AchievementType.SouthAfricaCompleted, AchievementType.SouthAfrica100 } },
		{ "greece", new[] { AchievementType.GreeceCompleted, AchievementType.Greece100 } },
		{ "iceland", new[] { AchievementType.IcelandCompleted, AchievementType.Iceland100 } },
		{ "united_arab_emirates", new[] { AchievementType.UnitedArabEmiratesCompleted, AchievementType.UnitedArabEmirates100 } },
		{ "india", new[] { AchievementType.IndiaCompleted, AchievementType.India100 } },
		{ "australia", new[] { AchievementType.AustraliaCompleted, AchievementType.Australia100 } },
		{ "hawaii", new[] { AchievementType.HawaiiCompleted, AchievementType.Hawaii100 } }
	};

	/// <summary>
	/// A type missing from the table, which here is only None, gives string.Empty rather than
	/// throwing.
	/// </summary>
	public static string GetAchievementId(AchievementType p_type)
	{
		string id;
		return m_achievementIds.TryGetValue(p_type, out id) ? id : string.Empty;
	}

	public static AchievementType GetCupCompletedAchievement(string p_cupId)
	{
		return GetCupAchievement(p_cupId, 0);
	}

	public static AchievementType GetCup100Achievement(string p_cupId)
	{
		return GetCupAchievement(p_cupId, 1);
	}

	private static AchievementType GetCupAchievement(string p_cupId, int p_kind)
	{
		AchievementType[] achievements;
		// Everything after the first underscore is kept, so "01_california" gives "california" and
		// "02_south_africa" gives "south_africa". An id with no underscore is kept whole, since
		// IndexOf returns -1 and Substring(0) is the whole string. An id given without its prefix,
		// such as "south_africa", becomes "africa" and finds no cup. Null becomes the empty
		// string.
		string country = p_cupId == null ? string.Empty : p_cupId.Substring(p_cupId.IndexOf('_') + 1);
		// p_kind is only ever 0 or 1, from the two public callers, so it stays within each
		// two-item array.
		return m_cupAchievements.TryGetValue(country, out achievements) ? achievements[p_kind] : AchievementType.None;
	}
}
