/*
 * Declares a flat table of string identifier constants, one per named game event, achievement or
 * leaderboard. It has no methods and no state, so callers read a field directly, such as
 * HCAndroidConstants.event_finished_tutorial. Each field is a const, so its value is baked into
 * every call site at compile time, and any field can serve as a case label in a switch. The names
 * fall into a few families: started and finished events per location, unlock events for cars and
 * cups, raced-with events per car, installed-upgrade events, race-outcome and menu events,
 * achievements, and one leaderboard. Field order carries no meaning.
 */
using UnityEngine;

/// <summary>
/// Being static, the class cannot be instantiated or inherited, and every member is reached through
/// the type name. Adding a new identifier only means adding another public const here.
/// </summary>
public static class HCAndroidConstants {
	/// <summary>
	/// The name repeats the word event (event_finished_event_...), so a search for
	/// event_finished_chinese_new_year finds nothing. Its start counterpart,
	/// event_started_event_chinese_new_year, is declared further down with the same doubled prefix.
	/// </summary>
	public const string event_finished_event_chinese_new_year = "CgkIhOvVkNcBEAIQrAI";
	/// <summary>
	/// Each car has two event families: event_unlocked_car_&lt;car&gt; for unlocking it and
	/// event_raced_with_&lt;car&gt; for racing with it. The two fields for one car are declared far
	/// apart (bliss here and its raced-with field lower down), so look both up by name when adding
	/// or editing a car.
	/// </summary>
	public const string event_unlocked_car_bliss = "CgkIhOvVkNcBEAIQMw";
	public const string event_raced_with_loveride = "CgkIhOvVkNcBEAIQbw";
	public const string event_unlocked_car_golden_cruiser = "CgkIhOvVkNcBEAIQlwI";
	/// <summary>
	/// Multi-stage locations carry a two-digit suffix from _01 to _03, and each stage has its own
	/// started and finished field. Acropolis stage 1, for example, has event_started_acropolis_01
	/// and this event_finished_acropolis_01 as two distinct values.
	/// </summary>
	public const string event_finished_acropolis_01 = "CgkIhOvVkNcBEAIQvQE";
	public const string event_finished_acropolis_02 = "CgkIhOvVkNcBEAIQvgE";
	/// <summary>
	/// Fields prefixed achievement_ name achievements rather than events. Most are region
	/// completions ending in _completed; the rest carry standalone names that are used exactly as
	/// they stand.
	/// </summary>
	public const string achievement_track_legend = "CgkIhOvVkNcBEAIQGA";
	public const string event_started_videy_02 = "CgkIhOvVkNcBEAIQywE";
	/// <summary>
	/// There are ten event_installed_upgrade_ fields, one each for nitro, gearbox, exhaust, turbo,
	/// rims and tires, fuel system, brakes, differentials, suspension and engine.
	/// </summary>
	public const string event_installed_upgrade_nitro = "CgkIhOvVkNcBEAIQLA";
	public const string event_finished_molokoni_02 = "CgkIhOvVkNcBEAIQnAI";
	public const string event_finished_sydney_01 = "CgkIhOvVkNcBEAIQjwI";
	/// <summary>
	/// Placement events run from event_finished_in_first_place to event_finished_in_fifth_place,
	/// five fields in all, declared in no particular order. event_lost_the_race is a separate
	/// field, not a sixth place.
	/// </summary>
	public const string event_finished_in_fifth_place = "CgkIhOvVkNcBEAIQhAE";
	public const string event_finished_cape_town_01 = "CgkIhOvVkNcBEAIQowE";
	public const string event_finished_cape_town_02 = "CgkIhOvVkNcBEAIQpAE";
	public const string event_finished_cape_town_03 = "CgkIhOvVkNcBEAIQpQE";
	/// <summary>
	/// If these values are compared with == in C#, the comparison is ordinal and case-sensitive. A
	/// copy that changes even the case of one letter no longer matches.
	/// </summary>
	public const string event_finished_vilaricca_03 = "CgkIhOvVkNcBEAIQeg";
	public const string event_unlocked_car_dustdriver = "CgkIhOvVkNcBEAIQOA";
	public const string event_started_acropolis_01 = "CgkIhOvVkNcBEAIQugE";
	public const string event_started_acropolis_02 = "CgkIhOvVkNcBEAIQuwE";
	public const string event_started_acropolis_03 = "CgkIhOvVkNcBEAIQvAE";
	public const string event_raced_with_legend = "CgkIhOvVkNcBEAIQbQ";
	public const string event_finished_taj_mahal_01 = "CgkIhOvVkNcBEAIQ9QE";
	public const string event_finished_taj_mahal_02 = "CgkIhOvVkNcBEAIQ9gE";
	public const string event_finished_taj_mahal_03 = "CgkIhOvVkNcBEAIQ9wE";
	/// <summary>
	/// Car names appear in lower case with underscores in both families, for example twilight here
	/// and event_raced_with_twilight. The car part of the two names must be spelled the same for a
	/// search across both families to find it.
	/// </summary>
	public const string event_unlocked_car_twilight = "CgkIhOvVkNcBEAIQSw";
	public const string event_started_cape_town_01 = "CgkIhOvVkNcBEAIQoAE";
	public const string event_started_cape_town_02 = "CgkIhOvVkNcBEAIQoQE";
	public const string event_started_cape_town_03 = "CgkIhOvVkNcBEAIQogE";
	public const string event_raced_with_bliss = "CgkIhOvVkNcBEAIQWQ";
	public const string event_installed_upgrade_gearbox = "CgkIhOvVkNcBEAIQKw";
	public const string event_installed_upgrade_exhaust = "CgkIhOvVkNcBEAIQKA";
	public const string event_raced_with_explorer = "CgkIhOvVkNcBEAIQYA";
	/// <summary>
	/// Some values contain '-' or '_' characters, as this one does. These characters are part of
	/// the value and must be kept exactly when copying it.
	/// </summary>
	public const string event_started_taj_mahal_02 = "CgkIhOvVkNcBEAIQ-QE";
	public const string event_started_taj_mahal_03 = "CgkIhOvVkNcBEAIQ-gE";
	public const string event_finished_varanasi_01 = "CgkIhOvVkNcBEAIQ-wE";
	public const string event_finished_varanasi_02 = "CgkIhOvVkNcBEAIQ_AE";
	/// <summary>
	/// Every value shares the same leading text and differs only near its end. A slip in the last
	/// few characters therefore gives another value that looks just as valid, so check any edit
	/// against the full string.
	/// </summary>
	public const string event_started_sequoia_national_park_01 = "CgkIhOvVkNcBEAIQMg";
	public const string event_started_sequoia_national_park_02 = "CgkIhOvVkNcBEAIQNA";
	public const string achievement_even_better = "CgkIhOvVkNcBEAIQGQ";
	public const string event_started_eyjafjallajokull_02 = "CgkIhOvVkNcBEAIQ1wE";
	public const string event_started_amritsar_golden_temple_01 = "CgkIhOvVkNcBEAIQ7wE";
	public const string event_started_amritsar_golden_temple_02 = "CgkIhOvVkNcBEAIQ8AE";
	public const string event_finished_santiago_01 = "CgkIhOvVkNcBEAIQbA";
	public const string event_lost_the_race = "CgkIhOvVkNcBEAIQhQE";
	public const string event_finished_santiago_03 = "CgkIhOvVkNcBEAIQcA";
	public const string event_finished_brighton_beach_01 = "CgkIhOvVkNcBEAIQhgI";
	public const string event_finished_in_fourth_place = "CgkIhOvVkNcBEAIQgwE";
	public const string event_finished_anantara_qasr = "CgkIhOvVkNcBEAIQ7QE";
	/// <summary>
	/// Region completion achievements of the form achievement_&lt;region&gt;_completed exist for
	/// ten regions: brazil, chile, iceland, australia, south_africa, greece, united_arab_emirates,
	/// india, hawaii and california.
	/// </summary>
	public const string achievement_brazil_completed = "CgkIhOvVkNcBEAIQBA";
	public const string event_finished_varanasi_03 = "CgkIhOvVkNcBEAIQ_QE";
	/// <summary>
	/// Single-race locations such as french_polynesia, diamantina, madagascar, death_valley and
	/// easter_island have no numeric suffix. Looking one of them up with _01 appended finds no
	/// field.
	/// </summary>
	public const string event_started_french_polynesia = "CgkIhOvVkNcBEAIQlQI";
	public const string event_raced_with_zeus = "CgkIhOvVkNcBEAIQeA";
	public const string event_finished_brighton_beach_02 = "CgkIhOvVkNcBEAIQhwI";
	public const string event_finished_brighton_beach_03 = "CgkIhOvVkNcBEAIQiAI";
	public const string event_finished_gullfoss_waterfall = "CgkIhOvVkNcBEAIQ2gE";
	/// <summary>
	/// event_retry_the_race_during_it and event_select_retry_in_race_finished_screen are separate
	/// identifiers. The first names a retry while the race is running; the second names the retry
	/// option on the race-finished screen.
	/// </summary>
	public const string event_retry_the_race_during_it = "CgkIhOvVkNcBEAIQiAE";
	public const string event_unlocked_car_dynamite = "CgkIhOvVkNcBEAIQNg";
	public const string event_finished_sydney_02 = "CgkIhOvVkNcBEAIQkAI";
	public const string event_finished_sydney_03 = "CgkIhOvVkNcBEAIQkQI";
	public const string event_finished_french_polynesia = "CgkIhOvVkNcBEAIQlgI";
	public const string achievement_driver_from_ipanema = "CgkIhOvVkNcBEAIQDA";
	public const string achievement_california_dreamer = "CgkIhOvVkNcBEAIQCg";
	public const string event_started_honolulu_02 = "CgkIhOvVkNcBEAIQnwI";
	/// <summary>
	/// Cup unlock events exist for australia, south_africa, greece, iceland, india, brazil, chile,
	/// hawaii and uae. Here the name is uae, while the completion achievement uses
	/// united_arab_emirates, so a search by one spelling misses the other.
	/// </summary>
	public const string event_unlocked_cup_australia = "CgkIhOvVkNcBEAIQIw";
	public const string event_raced_with_westbound = "CgkIhOvVkNcBEAIQdg";
	public const string event_installed_upgrade_turbo = "CgkIhOvVkNcBEAIQMA";
	public const string event_started_kilauea_01 = "CgkIhOvVkNcBEAIQowI";
	public const string event_finished_abu_dhabi_01 = "CgkIhOvVkNcBEAIQ3gE";
	public const string event_finished_abu_dhabi_02 = "CgkIhOvVkNcBEAIQ3wE";
	public const string event_finished_salvador_01 = "CgkIhOvVkNcBEAIQmwE";
	public const string event_finished_salvador_02 = "CgkIhOvVkNcBEAIQnAE";
	public const string event_finished_salvador_03 = "CgkIhOvVkNcBEAIQnQE";
	public const string event_raced_with_madbot = "CgkIhOvVkNcBEAIQcg";
	public const string event_finished_palm_islands_01 = "CgkIhOvVkNcBEAIQ4QE";
	public const string achievement_chile_completed = "CgkIhOvVkNcBEAIQAw";
	public const string event_finished_san_francisco_01 = "CgkIhOvVkNcBEAIQOw";
	public const string event_unlocked_cup_south_africa = "CgkIhOvVkNcBEAIQHg";
	public const string event_started_los_angeles_01 = "CgkIhOvVkNcBEAIQTQ";
	public const string event_started_los_angeles_02 = "CgkIhOvVkNcBEAIQTw";
	public const string event_started_los_angeles_03 = "CgkIhOvVkNcBEAIQUA";
	public const string event_installed_upgrade_rims_and_tires = "CgkIhOvVkNcBEAIQLQ";
	public const string event_started_reykjavik_01 = "CgkIhOvVkNcBEAIQzQE";
	public const string achievement_marsupial = "CgkIhOvVkNcBEAIQFg";
	public const string event_started_reykjavik_03 = "CgkIhOvVkNcBEAIQzwE";
	public const string event_finished_eyjafjallajokull_02 = "CgkIhOvVkNcBEAIQ1AE";
	/// <summary>
	/// The race-finished screen has three choice fields: retry here, next at
	/// event_select_next_in_race_finished_screen, and back to map at
	/// event_select_back_to_map_in_race_finished_screen.
	/// </summary>
	public const string event_select_retry_in_race_finished_screen = "CgkIhOvVkNcBEAIQkAE";
	public const string achievement_iceland_completed = "CgkIhOvVkNcBEAIQBw";
	/// <summary>
	/// The number 100 appears only in the field name. Nothing in this class checks points, so
	/// whichever code reports this identifier decides when 100 is reached.
	/// </summary>
	public const string event_reach_100_points = "CgkIhOvVkNcBEAIQGw";
	public const string event_unlocked_cup_greece = "CgkIhOvVkNcBEAIQHw";
	public const string event_finished_meteora_01 = "CgkIhOvVkNcBEAIQtwE";
	public const string event_finished_meteora_02 = "CgkIhOvVkNcBEAIQuAE";
	public const string event_finished_meteora_03 = "CgkIhOvVkNcBEAIQuQE";
	public const string event_select_next_in_race_finished_screen = "CgkIhOvVkNcBEAIQjwE";
	public const string event_started_blyde_river_canyon_01 = "CgkIhOvVkNcBEAIQrAE";
	public const string event_started_blyde_river_canyon_02 = "CgkIhOvVkNcBEAIQrQE";
	public const string achievement_great_scott = "CgkIhOvVkNcBEAIQEw";
	public const string achievement_not_a_single_scratch = "CgkIhOvVkNcBEAIQFw";
	public const string achievement_australia_completed = "CgkIhOvVkNcBEAIQFQ";
	public const string event_finished_amritsar_golden_temple_02 = "CgkIhOvVkNcBEAIQ8wE";
	public const string event_started_reykjavik_02 = "CgkIhOvVkNcBEAIQzgE";
	public const string event_finished_valley_of_flowers = "CgkIhOvVkNcBEAIQggI";
	public const string event_finished_reykjavik_01 = "CgkIhOvVkNcBEAIQ0AE";
	public const string event_finished_diamantina = "CgkIhOvVkNcBEAIQnwE";
	public const string event_started_brasilia_01 = "CgkIhOvVkNcBEAIQiQE";
	public const string event_started_brasilia_02 = "CgkIhOvVkNcBEAIQigE";
	public const string event_started_brasilia_03 = "CgkIhOvVkNcBEAIQiwE";
	public const string event_started_brighton_beach_03 = "CgkIhOvVkNcBEAIQhQI";
	public const string event_started_diamantina = "CgkIhOvVkNcBEAIQngE";
	public const string event_started_anantara_qasr = "CgkIhOvVkNcBEAIQ7gE";
	/// <summary>
	/// event_raced_with_golden_cruiser and event_raced_with_cruiser are two distinct fields with
	/// different values. Do not merge or swap them when editing car events.
	/// </summary>
	public const string event_raced_with_golden_cruiser = "CgkIhOvVkNcBEAIQZg";
	public const string achievement_south_africa_completed = "CgkIhOvVkNcBEAIQBQ";
	public const string event_finished_santiago_02 = "CgkIhOvVkNcBEAIQbg";
	public const string event_raced_with_fancy_grey = "CgkIhOvVkNcBEAIQYw";
	public const string event_finished_kilauea_01 = "CgkIhOvVkNcBEAIQpAI";
	public const string event_finished_kilauea_02 = "CgkIhOvVkNcBEAIQpgI";
	public const string event_finished_kilauea_03 = "CgkIhOvVkNcBEAIQqAI";
	public const string event_raced_with_twilight = "CgkIhOvVkNcBEAIQdQ";
	public const string achievement_greece_completed = "CgkIhOvVkNcBEAIQBg";
	public const string event_unlocked_car_senna = "CgkIhOvVkNcBEAIQSg";
	public const string event_started_honolulu_01 = "CgkIhOvVkNcBEAIQnQI";
	public const string event_unlocked_car_madbot = "CgkIhOvVkNcBEAIQSA";
	public const string event_started_honolulu_03 = "CgkIhOvVkNcBEAIQoQI";
	public const string event_raced_with_elite_275 = "CgkIhOvVkNcBEAIQXg";
	public const string event_finished_bay_of_kotor = "CgkIhOvVkNcBEAIQxQE";
	/// <summary>
	/// Stage fields for one location, such as uluru here, are scattered through the file. Search by
	/// prefix, for example event_started_uluru_, to see every stage of a location together.
	/// </summary>
	public const string event_finished_uluru_01 = "CgkIhOvVkNcBEAIQiQI";
	public const string event_finished_uluru_02 = "CgkIhOvVkNcBEAIQigI";
	public const string event_finished_vilaricca_01 = "CgkIhOvVkNcBEAIQdw";
	public const string event_finished_vilaricca_02 = "CgkIhOvVkNcBEAIQeQ";
	public const string event_unlocked_cup_iceland = "CgkIhOvVkNcBEAIQIA";
	public const string event_started_sydney_01 = "CgkIhOvVkNcBEAIQkgI";
	public const string event_started_sydney_02 = "CgkIhOvVkNcBEAIQkwI";
	public const string event_started_sydney_03 = "CgkIhOvVkNcBEAIQlAI";
	public const string event_started_bay_of_kotor = "CgkIhOvVkNcBEAIQxgE";
	public const string event_unlocked_car_fancy_grey = "CgkIhOvVkNcBEAIQPA";
	public const string event_started_vilaricca_01 = "CgkIhOvVkNcBEAIQew";
	public const string event_started_vilaricca_02 = "CgkIhOvVkNcBEAIQfA";
	/// <summary>
	/// Standalone achievement names such as achievement_kahuna, achievement_marsupial or
	/// achievement_carmnre_taster are used exactly as spelled. Renaming a field turns every
	/// reference to the old name into a compile error.
	/// </summary>
	public const string achievement_kahuna = "CgkIhOvVkNcBEAIQsQI";
	public const string event_raced_with_crimson_chief = "CgkIhOvVkNcBEAIQWg";
	public const string achievement_united_arab_emirates_completed = "CgkIhOvVkNcBEAIQCA";
	public const string event_raced_with_senna = "CgkIhOvVkNcBEAIQdA";
	public const string event_finished_in_third_place = "CgkIhOvVkNcBEAIQggE";
	public const string event_finished_madagascar = "CgkIhOvVkNcBEAIQsgE";
	public const string event_finished_niteroi_01 = "CgkIhOvVkNcBEAIQkgE";
	public const string event_finished_niteroi_02 = "CgkIhOvVkNcBEAIQkwE";
	public const string event_finished_niteroi_03 = "CgkIhOvVkNcBEAIQlAE";
	public const string event_raced_with_dynamite = "CgkIhOvVkNcBEAIQXQ";
	public const string event_started_madagascar = "CgkIhOvVkNcBEAIQswE";
	public const string event_finished_santorini_03 = "CgkIhOvVkNcBEAIQmAI";
	public const string event_started_niteroi_01 = "CgkIhOvVkNcBEAIQlQE";
	public const string event_started_niteroi_02 = "CgkIhOvVkNcBEAIQlgE";
	public const string event_started_niteroi_03 = "CgkIhOvVkNcBEAIQlwE";
	public const string event_installed_upgrade_fuel_system = "CgkIhOvVkNcBEAIQKQ";
	public const string event_started_molokoni_01 = "CgkIhOvVkNcBEAIQmQI";
	public const string event_started_molokoni_02 = "CgkIhOvVkNcBEAIQmwI";
	public const string event_started_videy_01 = "CgkIhOvVkNcBEAIQygE";
	public const string event_started_santorini_01 = "CgkIhOvVkNcBEAIQwAE";
	public const string event_started_santorini_02 = "CgkIhOvVkNcBEAIQwQE";
	public const string event_started_santorini_03 = "CgkIhOvVkNcBEAIQwgE";
	/// <summary>
	/// Gameplay incident events such as event_out_of_fuel, event_overtake_an_opponent and
	/// event_quit_the_race are not tied to any location or car, so one field covers every race.
	/// </summary>
	public const string event_out_of_fuel = "CgkIhOvVkNcBEAIQhgE";
	public const string event_started_valley_of_flowers = "CgkIhOvVkNcBEAIQgQI";
	public const string event_finished_molokoni_01 = "CgkIhOvVkNcBEAIQmgI";
	public const string achievement_barrys_legacy = "CgkIhOvVkNcBEAIQEg";
	public const string event_started_palm_islands_01 = "CgkIhOvVkNcBEAIQ5AE";
	public const string event_started_palm_islands_02 = "CgkIhOvVkNcBEAIQ5QE";
	public const string event_unlocked_car_ghost = "CgkIhOvVkNcBEAIQQA";
	public const string event_raced_with_royal = "CgkIhOvVkNcBEAIQcw";
	public const string event_unlocked_car_infinity = "CgkIhOvVkNcBEAIQRA";
	public const string event_started_atacama_01 = "CgkIhOvVkNcBEAIQVw";
	public const string event_unlocked_car_crimson_chief = "CgkIhOvVkNcBEAIQNQ";
	public const string event_raced_with_dustdriver = "CgkIhOvVkNcBEAIQXA";
	public const string achievement_the_iceman = "CgkIhOvVkNcBEAIQDw";
	public const string event_finished_palm_islands_02 = "CgkIhOvVkNcBEAIQ4gE";
	public const string event_unlocked_car_haze = "CgkIhOvVkNcBEAIQQg";
	public const string achievement_india_completed = "CgkIhOvVkNcBEAIQCQ";
	public const string event_installed_upgrade_brakes = "CgkIhOvVkNcBEAIQJQ";
	public const string event_finished_brasilia_01 = "CgkIhOvVkNcBEAIQjAE";
	public const string event_finished_brasilia_02 = "CgkIhOvVkNcBEAIQjQE";
	public const string event_finished_brasilia_03 = "CgkIhOvVkNcBEAIQjgE";
	public const string event_finished_dubai_01 = "CgkIhOvVkNcBEAIQ6gE";
	public const string event_finished_dubai_02 = "CgkIhOvVkNcBEAIQ6wE";
	public const string event_finished_dubai_03 = "CgkIhOvVkNcBEAIQ7AE";
	public const string event_finished_in_second_place = "CgkIhOvVkNcBEAIQgQE";
	/// <summary>
	/// The tutorial has one started and one finished field, event_started_tutorial and this one,
	/// with no stage suffix.
	/// </summary>
	public const string event_finished_tutorial = "CgkIhOvVkNcBEAIQNw";
	public const string event_unlocked_car_royal = "CgkIhOvVkNcBEAIQSQ";
	public const string event_raced_with_ghost = "CgkIhOvVkNcBEAIQZQ";
	public const string event_finished_reykjavik_02 = "CgkIhOvVkNcBEAIQ0QE";
	public const string event_finished_reykjavik_03 = "CgkIhOvVkNcBEAIQ0gE";
	public const string event_finished_in_first_place = "CgkIhOvVkNcBEAIQfw";
	public const string event_overtake_an_opponent = "CgkIhOvVkNcBEAIQGg";
	public const string event_finished_honolulu_01 = "CgkIhOvVkNcBEAIQngI";
	public const string event_finished_honolulu_02 = "CgkIhOvVkNcBEAIQoAI";
	public const string event_finished_death_valley = "CgkIhOvVkNcBEAIQVQ";
	public const string event_raced_with_cruiser = "CgkIhOvVkNcBEAIQWw";
	public const string achievement_sheikh_it_off = "CgkIhOvVkNcBEAIQEA";
	public const string event_started_kilauea_03 = "CgkIhOvVkNcBEAIQpwI";
	public const string event_started_death_valley = "CgkIhOvVkNcBEAIQVA";
	public const string event_unlocked_car_loveride = "CgkIhOvVkNcBEAIQRg";
	public const string achievement_bollywood_star = "CgkIhOvVkNcBEAIQEQ";
	public const string event_started_uluru_02 = "CgkIhOvVkNcBEAIQjQI";
	public const string event_started_kauai_napali_coast = "CgkIhOvVkNcBEAIQqQI";
	public const string event_unlocked_car_fury = "CgkIhOvVkNcBEAIQPw";
	public const string event_finished_easter_island = "CgkIhOvVkNcBEAIQgAE";
	public const string event_unlocked_cup_india = "CgkIhOvVkNcBEAIQIg";
	public const string event_finished_san_francisco_02 = "CgkIhOvVkNcBEAIQPQ";
	public const string event_finished_san_francisco_03 = "CgkIhOvVkNcBEAIQPg";
	public const string event_raced_with_macchina = "CgkIhOvVkNcBEAIQcQ";
	public const string event_unlocked_cup_brazil = "CgkIhOvVkNcBEAIQHQ";
	public const string event_started_san_francisco_01 = "CgkIhOvVkNcBEAIQKg";
	public const string event_started_san_francisco_02 = "CgkIhOvVkNcBEAIQLw";
	public const string event_started_san_francisco_03 = "CgkIhOvVkNcBEAIQMQ";
	public const string event_finished_videy_01 = "CgkIhOvVkNcBEAIQxwE";
	public const string event_unlocked_cup_chile = "CgkIhOvVkNcBEAIQHA";
	/// <summary>
	/// leaderboard_top_scores is the only field with the leaderboard_ prefix; every other name
	/// starts with event_ or achievement_.
	/// </summary>
	public const string leaderboard_top_scores = "CgkIhOvVkNcBEAIQAQ";
	public const string event_unlocked_car_macchina = "CgkIhOvVkNcBEAIQRw";
	public const string event_raced_with_haze = "CgkIhOvVkNcBEAIQaA";
	public const string event_started_abu_dhabi_01 = "CgkIhOvVkNcBEAIQ2wE";
	public const string event_started_abu_dhabi_02 = "CgkIhOvVkNcBEAIQ3AE";
	public const string event_finished_santorini_01 = "CgkIhOvVkNcBEAIQwwE";
	public const string event_finished_santorini_02 = "CgkIhOvVkNcBEAIQxAE";
	public const string achievement_hawaii_completed = "CgkIhOvVkNcBEAIQsAI";
	public const string event_unlocked_car_westbound = "CgkIhOvVkNcBEAIQTA";
	public const string achievement_retro_head = "CgkIhOvVkNcBEAIQFA";
	public const string event_started_vilaricca_03 = "CgkIhOvVkNcBEAIQfQ";
	public const string event_finished_amritsar_golden_temple_01 = "CgkIhOvVkNcBEAIQ8gE";
	public const string event_installed_upgrade_differentials = "CgkIhOvVkNcBEAIQJg";
	public const string achievement_california_completed = "CgkIhOvVkNcBEAIQAg";
	public const string event_installed_upgrade_suspension = "CgkIhOvVkNcBEAIQLg";
	public const string achievement_carmnre_taster = "CgkIhOvVkNcBEAIQCw";
	public const string event_unlocked_cup_hawaii = "CgkIhOvVkNcBEAIQrQI";
	public const string event_unlocked_cup_uae = "CgkIhOvVkNcBEAIQIQ";
	public const string event_started_varanasi_01 = "CgkIhOvVkNcBEAIQ_gE";
	public const string event_started_varanasi_02 = "CgkIhOvVkNcBEAIQ_wE";
	public const string event_started_varanasi_03 = "CgkIhOvVkNcBEAIQgAI";
	public const string event_started_eyjafjallajokull_01 = "CgkIhOvVkNcBEAIQ1gE";
	public const string event_started_santiago_01 = "CgkIhOvVkNcBEAIQZw";
	public const string event_started_santiago_02 = "CgkIhOvVkNcBEAIQaQ";
	public const string event_started_santiago_03 = "CgkIhOvVkNcBEAIQag";
	public const string event_raced_with_infinity = "CgkIhOvVkNcBEAIQaw";
	/// <summary>
	/// This is the start counterpart of event_finished_event_chinese_new_year and repeats the same
	/// doubled event word.
	/// </summary>
	public const string event_started_event_chinese_new_year = "CgkIhOvVkNcBEAIQqwI";
	public const string event_finished_acropolis_03 = "CgkIhOvVkNcBEAIQvwE";
	public const string event_finished_sequoia_national_park_01 = "CgkIhOvVkNcBEAIQQQ";
	public const string event_finished_sequoia_national_park_02 = "CgkIhOvVkNcBEAIQQw";
	public const string event_started_brighton_beach_01 = "CgkIhOvVkNcBEAIQgwI";
	public const string event_started_brighton_beach_02 = "CgkIhOvVkNcBEAIQhAI";
	public const string event_started_taj_mahal_01 = "CgkIhOvVkNcBEAIQ-AE";
	public const string event_select_back_to_map_in_race_finished_screen = "CgkIhOvVkNcBEAIQkQE";
	public const string event_finished_blyde_river_canyon_01 = "CgkIhOvVkNcBEAIQrwE";
	public const string event_finished_blyde_river_canyon_02 = "CgkIhOvVkNcBEAIQsAE";
	public const string event_finished_die_uniegebou_01 = "CgkIhOvVkNcBEAIQpgE";
	public const string event_finished_die_uniegebou_02 = "CgkIhOvVkNcBEAIQpwE";
	public const string event_finished_die_uniegebou_03 = "CgkIhOvVkNcBEAIQqAE";
	public const string event_started_meteora_01 = "CgkIhOvVkNcBEAIQtAE";
	public const string event_started_meteora_02 = "CgkIhOvVkNcBEAIQtQE";
	public const string event_started_meteora_03 = "CgkIhOvVkNcBEAIQtgE";
	public const string event_raced_with_fury = "CgkIhOvVkNcBEAIQZA";
	public const string event_unlocked_car_legend = "CgkIhOvVkNcBEAIQRQ";
	public const string event_finished_honolulu_03 = "CgkIhOvVkNcBEAIQogI";
	public const string event_finished_atacama_01 = "CgkIhOvVkNcBEAIQXw";
	public const string event_finished_atacama_02 = "CgkIhOvVkNcBEAIQYQ";
	public const string event_finished_atacama_03 = "CgkIhOvVkNcBEAIQYg";
	public const string event_finished_videy_02 = "CgkIhOvVkNcBEAIQyAE";
	public const string event_finished_kauai_napali_coast = "CgkIhOvVkNcBEAIQqgI";
	public const string event_started_die_uniegebou_01 = "CgkIhOvVkNcBEAIQqQE";
	public const string event_started_die_uniegebou_02 = "CgkIhOvVkNcBEAIQqgE";
	public const string event_started_die_uniegebou_03 = "CgkIhOvVkNcBEAIQqwE";
	public const string event_started_atacama_02 = "CgkIhOvVkNcBEAIQVg";
	public const string event_started_atacama_03 = "CgkIhOvVkNcBEAIQWA";
	/// <summary>
	/// Because these are const fields, code in another assembly that references one keeps the old
	/// value until that assembly is recompiled. Change a value only together with a rebuild of
	/// everything that uses it.
	/// </summary>
	public const string event_installed_upgrade_engine = "CgkIhOvVkNcBEAIQJw";
	public const string achievement_god_of_roads = "CgkIhOvVkNcBEAIQDg";
	public const string event_unlocked_car_explorer = "CgkIhOvVkNcBEAIQOg";
	public const string event_started_easter_island = "CgkIhOvVkNcBEAIQfg";
	public const string achievement_pathfinder = "CgkIhOvVkNcBEAIQDQ";
	public const string event_started_uluru_01 = "CgkIhOvVkNcBEAIQjAI";
	public const string event_started_dubai_01 = "CgkIhOvVkNcBEAIQ5wE";
	public const string event_started_dubai_02 = "CgkIhOvVkNcBEAIQ6AE";
	public const string event_started_dubai_03 = "CgkIhOvVkNcBEAIQ6QE";
	public const string event_started_tutorial = "CgkIhOvVkNcBEAIQJA";
	public const string event_started_salvador_01 = "CgkIhOvVkNcBEAIQmAE";
	public const string event_started_salvador_02 = "CgkIhOvVkNcBEAIQmQE";
	public const string event_started_salvador_03 = "CgkIhOvVkNcBEAIQmgE";
	public const string event_unlocked_car_zeus = "CgkIhOvVkNcBEAIQTg";
	public const string event_finished_los_angeles_01 = "CgkIhOvVkNcBEAIQUQ";
	public const string event_finished_los_angeles_02 = "CgkIhOvVkNcBEAIQUg";
	public const string event_finished_los_angeles_03 = "CgkIhOvVkNcBEAIQUw";
	public const string event_started_kilauea_02 = "CgkIhOvVkNcBEAIQpQI";
	public const string event_unlocked_car_elite_275 = "CgkIhOvVkNcBEAIQOQ";
	public const string event_quit_the_race = "CgkIhOvVkNcBEAIQhwE";
	public const string event_started_gullfoss_waterfall = "CgkIhOvVkNcBEAIQ2QE";
	/// <summary>
	/// Eyjafjallajokull is spelled without accents in all four of its fields: started and finished,
	/// stages _01 and _02.
	/// </summary>
	public const string event_finished_eyjafjallajokull_01 = "CgkIhOvVkNcBEAIQ0wE";

}
