using System.Collections.Generic;
using com.branevia.retroracers.model.item.game.city;
using com.branevia.retroracers.model.item.game.cup;
using com.branevia.retroracers.model.item.game.race;

/// <summary>
/// Questions about the game's content.
/// </summary>
public static class GameItemUtils
{
	/// <summary>
	/// The races of every city of the cup, bonus city included, in content order.
	/// </summary>
	public static List<Race> GetAllRacesInCup(Cup p_cup)
	{
		List<Race> races = new List<Race>();
		foreach (City city in GetCities(p_cup))
		{
			foreach (string raceId in city.RacesIds)
			{
				races.Add(GameItemContainer.Instance.GetGameItem<Race>(raceId));
			}
		}
		return races;
	}

	public static List<City> GetCities(Cup p_cup)
	{
		return p_cup.CityIds.ConvertAll(id => GameItemContainer.Instance.GetGameItem<City>(id));
	}
}
