/*
 * Collects the player's active upgrades into an id list, a combined bit mask and per-UpgradeType
 * summed values, and offers up to three next upgrades. Awake publishes the component as the static
 * Instance, which OnDestroy clears only if it still points here. Start fills the lists either from
 * the inspector's debug selection or from the PlayerUpgrade items, so the getters hold data only
 * after Start.
 */
using UnityEngine;
using System.Collections.Generic;
using com.branevia.retroracers.model.item.game.upgrade;
using com.branevia.platform;
using com.branevia.retroracers.model.item.player.upgrade;

public class UpgradeManager : MonoBehaviour
{
	[SerializeField]
	private bool m_activateDebugUpgrades;
	[SerializeField]
	private BoolableStrings m_debugUpgrades;
	
	[Space(10)]
	[SerializeField]
	private List<string> m_firstUpgrades;
	
	[SerializeField]
	private List<string> m_upgradeOrder;
	
	
	[SerializeField]
	private List<float> m_upgradeValues;
	private int m_activeUpgradesMask;
	public int ActiveUpgradesMask
	{
		get{return m_activeUpgradesMask;}
	}
	
	public List<string> ActiveUpgrades
	{
		get{return m_activeUpgrades;}
	}
	private List<string> m_activeUpgrades;
	
	public static UpgradeManager Instance;
	
	void Awake()
	{
		Instance = this;
	}
	
	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
	
	void Start ()
	{
		InitializeList();
	}
	
	/// <summary>
	/// One zero per UpgradeType value is added first because both populate methods index the list
	/// by (int)Type. This replaces any inspector contents and assumes the enum values run from 0
	/// without gaps.
	/// </summary>
	private void InitializeList ()
	{
		m_activeUpgrades = new List<string>();
		m_upgradeValues = new List<float>();
		
		var upgradeTypes = System.Enum.GetValues(typeof(UpgradeType));
		
		for(int i = 0, max = upgradeTypes.Length; i < max; ++i)
		{
			m_upgradeValues.Add(0.0f);
		}
		
		if(m_activateDebugUpgrades)
		{
			PopulateWithDebug();
		}
		else
		{
			PopulateWithPlayerItem();
		}
	}
	
	private void PopulateWithPlayerItem()
	{
		var upgrades = PlayerItemContainer.Instance.GetPlayerItemsByType<PlayerUpgrade>();
		for(int i = 0; i < upgrades.Count; ++i)
		{
			var upgrade = GameItemContainer.Instance.GetGameItem<Upgrade>(upgrades[i].BaseGameItemId);
			
			m_activeUpgrades.Add(upgrade.ItemId);
			m_activeUpgradesMask |= (upgrade.BitMaskValue);
			
			for(int j = 0; j < upgrade.UpgradeNumbers.Count; ++j)
				m_upgradeValues[  (int)upgrade.UpgradeNumbers[j].Type ] += upgrade.UpgradeNumbers[j].Value;
		}
	}
	
	private void PopulateWithDebug()
	{
		for(int i = 0; i < m_debugUpgrades.Count; ++i)
		{
			if(m_debugUpgrades.IsSelected(i))
			{
				var upgrade = GameItemContainer.Instance.GetGameItem<Upgrade>(m_debugUpgrades[i]);
				
				m_activeUpgrades.Add(upgrade.ItemId);
				m_activeUpgradesMask |= (upgrade.BitMaskValue);
				
				for(int j = 0; j < upgrade.UpgradeNumbers.Count; ++j)
					m_upgradeValues[  (int)upgrade.UpgradeNumbers[j].Type ] += upgrade.UpgradeNumbers[j].Value;
			}
		}
	}
	
	public List<float> GetUpgradeValues()
	{
		return m_upgradeValues;
	}
	
	public List<string> GetUpgradeOrder()
	{
		return m_upgradeOrder;
	}
	
	/// <summary>
	/// Before the player owns any upgrade, the choices come from m_firstUpgrades instead of
	/// m_upgradeOrder.
	/// </summary>
	internal List<Upgrade> GetAvailableUpgrades ()
	{
		if(PlayerItemContainer.Instance.GetPlayerItemsByType<PlayerUpgrade>().Count <= 0)
			return GetUpgrades(m_firstUpgrades);
		
		return GetUpgrades(m_upgradeOrder);
	}
	
	/// <summary>
	/// Keeps list order, skips ids the player owns and stops at three. With ids A, B, C, D, E and B
	/// owned, the result is A, C, D.
	/// </summary>
	private List<Upgrade> GetUpgrades(List<string> p_upgradeIds)
	{
		var results = new List<Upgrade>();
		
		int gettingCount = 0;
		for (int i = 0; i < p_upgradeIds.Count; i++)
		{
			if ( PlayerItemContainer.Instance.HasPlayerItem( p_upgradeIds[i] ) )
			{
				continue;
			}
			if (gettingCount >= 3)
				break;
			
			gettingCount ++;
			
			results.Add(GameItemContainer.Instance.GetGameItem<Upgrade>(p_upgradeIds[i]));
		}
		return results;
	}
	
	/// <summary>
	/// Refills the debug list from m_upgradeOrder when their counts differ; equal counts leave it
	/// untouched even if the ids differ.
	/// </summary>
	public void UpdateDebugList()
	{
		if(m_debugUpgrades.Count != m_upgradeOrder.Count)
		{
			m_debugUpgrades.Clear();
			m_debugUpgrades.AddRange(m_upgradeOrder);
		}
	}
}
