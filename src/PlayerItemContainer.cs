using System.Collections.Generic;
using com.branevia.retroracers.model.item.player;

/// <summary>
/// The player items of the current profile, found by the id of the game item they stand for.
/// It keeps no copy: every lookup reads the profile UserProfilePersistence holds at that moment.
/// </summary>
public class PlayerItemContainer
{
	private static PlayerItemContainer m_instance;

	public static PlayerItemContainer Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new PlayerItemContainer();
			}
			return m_instance;
		}
	}

	private PlayerItemContainer()
	{
	}

	public bool HasPlayerItem(string p_gameItemId)
	{
		return GetPlayerItemByTypeId<PlayerItem>(p_gameItemId) != null;
	}

	/// <summary>
	/// The player's item of type T for this game item; null when the player has none.
	/// </summary>
	public T GetPlayerItemByTypeId<T>(string p_gameItemId) where T : PlayerItem
	{
		if (string.IsNullOrEmpty(p_gameItemId))
		{
			return null;
		}

		foreach (PlayerItem playerItem in GetAllPlayerItems())
		{
			T item = playerItem as T;
			if (item != null && item.BaseGameItemId == p_gameItemId)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// A new list, which the caller may change without touching the profile.
	/// </summary>
	public List<T> GetPlayerItemsByType<T>() where T : PlayerItem
	{
		List<T> items = new List<T>();
		foreach (PlayerItem playerItem in GetAllPlayerItems())
		{
			T item = playerItem as T;
			if (item != null)
			{
				items.Add(item);
			}
		}
		return items;
	}

	/// <summary>
	/// Called after the profile's items change or the profile is replaced; as lookups always read
	/// the current profile, there is nothing to rebuild.
	/// </summary>
	public void UpdateContainer()
	{
	}

	private static IEnumerable<PlayerItem> GetAllPlayerItems()
	{
		UserProfile profile = UserProfilePersistence.Instance.UserProfile;
		if (profile == null)
		{
			yield break;
		}

		IEnumerable<PlayerItem>[] lists = { profile.Cups, profile.Cities, profile.Races, profile.Cars, profile.Upgrades };
		for (int i = 0; i < lists.Length; i++)
		{
			// A profile saved by an older version may lack a list.
			if (lists[i] == null)
			{
				continue;
			}
			foreach (PlayerItem playerItem in lists[i])
			{
				yield return playerItem;
			}
		}
	}
}
