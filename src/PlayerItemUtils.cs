using System.Collections.Generic;
using com.branevia.retroracers.model.item.game.city;
using com.branevia.retroracers.model.item.game.cup;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.game.upgrade;
using com.branevia.retroracers.model.item.player.city;
using com.branevia.retroracers.model.item.player.race;
using UnityEngine;

/// <summary>
/// Questions about the player's progress, answered from the game items and the player items. A race
/// is golden when won, and finished when its best place is within the first five; a city or cup is
/// golden when all its races are.
/// </summary>
public static class PlayerItemUtils
{
	private static PlayerRace GetPlayerRace(string p_raceId)
	{
		return PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>(p_raceId);
	}

	private static bool AllRaces(City p_city, System.Predicate<PlayerRace> p_condition)
	{
		return p_city.RacesIds.TrueForAll(id => GetPlayerRace(id) != null && p_condition(GetPlayerRace(id)));
	}

	private static bool IsGolden(PlayerRace p_race)
	{
		return p_race.BestPosition == 1;
	}

	private static bool IsFinished(PlayerRace p_race)
	{
		return p_race.BestPosition != 0 && p_race.BestPosition <= PlayerItemValidator.MIN_RACE_POSITION_REQUIREMENT;
	}

	public static bool IsCityGolden(City p_city)
	{
		return AllRaces(p_city, IsGolden);
	}

	/// <summary>
	/// Every city of the cup but its bonus city is golden.
	/// </summary>
	public static bool IsCupGolden(Cup p_cup)
	{
		return GameItemUtils.GetCities(p_cup).TrueForAll(city => city.IsBonus || IsCityGolden(city));
	}

	/// <summary>
	/// False for a cup with no bonus city.
	/// </summary>
	public static bool IsBonusCityGolden(Cup p_cup)
	{
		City bonusCity = GameItemUtils.GetCities(p_cup).Find(city => city.IsBonus);
		return bonusCity != null && IsCityGolden(bonusCity);
	}

	/// <summary>
	/// Every race of the cup's cities, its bonus city aside, is finished.
	/// </summary>
	public static bool IsCupFinished(Cup p_cup)
	{
		return GameItemUtils.GetCities(p_cup).TrueForAll(city => city.IsBonus || AllRaces(city, IsFinished));
	}

	/// <summary>
	/// Every cup is finished.
	/// </summary>
	public static bool HasFinishedGame()
	{
		return GameItemContainer.Instance.GetValidCups().TrueForAll(IsCupFinished);
	}

	/// <summary>
	/// Every race of every cup, bonus cities included, has the pro stamp.
	/// </summary>
	public static bool HasCompletedGameWithProStamp()
	{
		return GameItemContainer.Instance.GetValidCups().TrueForAll(cup => GameItemUtils.GetCities(cup).TrueForAll(city => AllRaces(city, race => race.HasProScore)));
	}

	/// <summary>
	/// The cup's gold trophies and pro scores over its races, its prize cars owned (the cup's and
	/// its cities') and the upgrades earned by its golden cities, bonus city aside.
	/// </summary>
	public static CupProgress GetPlayerProgress(Cup p_cup)
	{
		CupProgress progress = new CupProgress();
		foreach (City city in GameItemUtils.GetCities(p_cup))
		{
			foreach (string raceId in city.RacesIds)
			{
				PlayerRace race = GetPlayerRace(raceId);
				progress.RaceCount++;
				progress.FirstPlaces += (race != null && IsGolden(race)) ? 1 : 0;
				progress.ProScores += (race != null && race.HasProScore) ? 1 : 0;
			}

			if (!city.IsBonus)
			{
				progress.UpgradesTotal++;
				progress.UpgradesUnlocked += IsCityGolden(city) ? 1 : 0;
			}
			CountPrizeCar(progress, city.PrizeCar);
		}
		progress.ProScoreTotal = progress.RaceCount;
		CountPrizeCar(progress, p_cup.PrizeCar);
		return progress;
	}

	private static void CountPrizeCar(CupProgress p_progress, string p_carId)
	{
		if (!string.IsNullOrEmpty(p_carId))
		{
			p_progress.CarsTotal++;
			p_progress.CarsUnlocked += PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerCarModel>(p_carId) != null ? 1 : 0;
		}
	}

	/// <summary>
	/// A cup is completed 100% when every count of its progress has reached its total: a gold
	/// trophy and a pro score on each race, every prize car and every upgrade.
	/// </summary>
	public static bool HasCompletedCupPro(int p_raceCount, int p_goldTrophies, int p_proScores, int p_proScoresTotal, int p_carsUnlocked, int p_carsTotal, int p_upgradesUnlocked, int p_upgradesTotal)
	{
		return p_goldTrophies >= p_raceCount && p_proScores >= p_proScoresTotal && p_carsUnlocked >= p_carsTotal && p_upgradesUnlocked >= p_upgradesTotal;
	}

	/// <summary>
	/// Per race of the city, in its order: finished or not.
	/// </summary>
	public static List<bool> GetCityCompletionList(City p_city)
	{
		return p_city.RacesIds.ConvertAll(id => GetPlayerRace(id) != null && IsFinished(GetPlayerRace(id)));
	}

	/// <summary>
	/// Per race of the city, in its order: the best place, 0 when never finished.
	/// </summary>
	public static List<int> GetCityPositionList(City p_city)
	{
		return p_city.RacesIds.ConvertAll(id => GetPlayerRace(id) != null ? GetPlayerRace(id).BestPosition : 0);
	}

	/// <summary>
	/// x: the city's finished races, y: its races.
	/// </summary>
	public static Vector2 GetCityCompletionRatio(City p_city)
	{
		return new Vector2(GetCityCompletionList(p_city).FindAll(finished => finished).Count, p_city.NumberOfRaces);
	}

	/// <summary>
	/// Share, from 0 to 1, of the cup's races (bonus city included) that are finished.
	/// </summary>
	public static float GetCupCompletionPercentage(Cup p_cup)
	{
		List<Race> races = GameItemUtils.GetAllRacesInCup(p_cup);
		if (races.Count == 0)
		{
			return 0f;
		}
		int finished = races.FindAll(race => race != null && GetPlayerRace(race.ItemId) != null && IsFinished(GetPlayerRace(race.ItemId))).Count;
		return (float)finished / races.Count;
	}

	/// <summary>
	/// The player has unlocked a bonus city.
	/// </summary>
	public static bool HasAtLeastOneBonusCity()
	{
		return PlayerItemContainer.Instance.GetPlayerItemsByType<PlayerCity>().Exists(playerCity =>
		{
			City city = GameItemContainer.Instance.GetGameItem<City>(playerCity.BaseGameItemId);
			return city != null && city.IsBonus;
		});
	}

	/// <summary>
	/// A city other than the tutorial is golden.
	/// </summary>
	public static bool HasAtLeastOneGoldenCity()
	{
		return GameItemContainer.Instance.GetItemsOfType<City>().Exists(city => !city.ItemId.Contains("tutorial") && IsCityGolden(city));
	}

	/// <summary>
	/// One upgrade for each golden city of the cups, bonus cities aside, as far as there are upgrades.
	/// </summary>
	public static int GetNumberOfDeservedUpgrades()
	{
		int goldenCities = 0;
		foreach (Cup cup in GameItemContainer.Instance.GetValidCups())
		{
			goldenCities += GameItemUtils.GetCities(cup).FindAll(city => !city.IsBonus && IsCityGolden(city)).Count;
		}
		return System.Math.Min(goldenCities, GameItemContainer.Instance.GetItemsOfType<Upgrade>().Count);
	}
}
