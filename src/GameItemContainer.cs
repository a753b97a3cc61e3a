using System.Collections.Generic;
using com.branevia.retroracers.model.item.game;
using com.branevia.retroracers.model.item.game.city;
using com.branevia.retroracers.model.item.game.cup;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.game.upgrade;
using LitJson;
using UnityEngine;

/// <summary>
/// All the game's items, read once from the content asset; lists keep the content's order.
/// </summary>
public class GameItemContainer
{
	private const string c_contentAsset = "GameItems";

	/// <summary>
	/// Cups whose id contains this are time-trial events, outside the normal progression.
	/// </summary>
	private const string c_timeTrialEventMark = "ev_";

	private static GameItemContainer m_instance;

	private List<GameItem> m_items = new List<GameItem>();
	private Dictionary<string, GameItem> m_itemsById = new Dictionary<string, GameItem>();

	public static GameItemContainer Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new GameItemContainer();
			}
			return m_instance;
		}
	}

	private GameItemContainer()
	{
		Load();
	}

	/// <summary>
	/// The cup's page on the map, which holds the valid cups in content order; a cup without a
	/// page (a time-trial event's, or none) gives the first.
	/// </summary>
	public static int GetIndexOfCup(Cup p_cup)
	{
		return Mathf.Max(0, Instance.GetValidCups().IndexOf(p_cup));
	}

	/// <summary>
	/// Null when no item has this id.
	/// </summary>
	public GameItem GetGameItem(string p_itemId)
	{
		GameItem item = null;
		if (!string.IsNullOrEmpty(p_itemId))
		{
			m_itemsById.TryGetValue(p_itemId, out item);
		}
		return item;
	}

	/// <summary>
	/// Null when no item of type T has this id.
	/// </summary>
	public T GetGameItem<T>(string p_itemId) where T : GameItem
	{
		return GetGameItem(p_itemId) as T;
	}

	/// <summary>
	/// A new list of the items of type T, in content order.
	/// </summary>
	public List<T> GetItemsOfType<T>() where T : GameItem
	{
		List<T> items = new List<T>();
		for (int i = 0; i < m_items.Count; i++)
		{
			T item = m_items[i] as T;
			if (item != null)
			{
				items.Add(item);
			}
		}
		return items;
	}

	/// <summary>
	/// The cups of the normal progression, in content order: every cup but the time-trial events.
	/// </summary>
	public List<Cup> GetValidCups()
	{
		List<Cup> cups = GetItemsOfType<Cup>();
		cups.RemoveAll(cup => cup.ItemId.Contains(c_timeTrialEventMark));
		return cups;
	}

	private void Load()
	{
		TextAsset asset = Resources.Load<TextAsset>(c_contentAsset);
		if (asset == null)
		{
			Debug.LogError("[GameItemContainer] Missing content asset '" + c_contentAsset + "'.");
			return;
		}

		JsonData content = JsonMapper.ToObject(asset.text);
		AddItems<Cup>(content, "Cups");
		AddItems<City>(content, "Cities");
		AddItems<Race>(content, "Races");
		AddItems<CarModel>(content, "Cars");
		AddItems<Upgrade>(content, "Upgrades");
		LinkCupsCitiesAndRaces();
	}

	private void AddItems<T>(JsonData p_content, string p_section) where T : GameItem
	{
		if (!p_content.ContainsKey(p_section))
		{
			return;
		}

		List<T> items = JsonMapper.ToObject<List<T>>(p_content[p_section].ToJson());
		for (int i = 0; i < items.Count; i++)
		{
			T item = items[i];
			if (string.IsNullOrEmpty(item.ItemId) || m_itemsById.ContainsKey(item.ItemId))
			{
				Debug.LogError("[GameItemContainer] Skipped an item of '" + p_section + "' with a missing or repeated id (" + item.ItemId + ").");
				continue;
			}
			m_items.Add(item);
			m_itemsById.Add(item.ItemId, item);
		}
	}

	/// <summary>
	/// Fills each city's CupId and each race's CityId and CupId from the lists that hold them.
	/// </summary>
	private void LinkCupsCitiesAndRaces()
	{
		List<Cup> cups = GetItemsOfType<Cup>();
		for (int i = 0; i < cups.Count; i++)
		{
			for (int j = 0; j < cups[i].CityIds.Count; j++)
			{
				City city = GetGameItem<City>(cups[i].CityIds[j]);
				if (city == null)
				{
					Debug.LogError("[GameItemContainer] Cup '" + cups[i].ItemId + "' names an unknown city '" + cups[i].CityIds[j] + "'.");
					continue;
				}
				city.CupId = cups[i].ItemId;

				for (int k = 0; k < city.RacesIds.Count; k++)
				{
					Race race = GetGameItem<Race>(city.RacesIds[k]);
					if (race == null)
					{
						Debug.LogError("[GameItemContainer] City '" + city.ItemId + "' names an unknown race '" + city.RacesIds[k] + "'.");
						continue;
					}
					race.CityId = city.ItemId;
					race.CupId = cups[i].ItemId;
				}
			}
		}
	}
}
