using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.branevia.retroracers.model.item.game.upgrade;

/// <summary>
/// Results and rewards screen: the player's tokens, the race rewards, the upgrade offer and the
/// share balloon. A race time kept while not logged in to Facebook is posted once the player logs
/// in from here.
/// </summary>
public class ResultsRewardsView : BaseView
{
	[SerializeField] private RewardsComponent m_rewardsComponent;
	[SerializeField] private Text m_tokensText;
	[SerializeField] private GameObject m_shareBaloon;
	[SerializeField] private CarRewardsComponent m_carRewards;
	[SerializeField] private GameObject m_upgradeOffer;
	[SerializeField] private List<Button> m_upgradeButtons;

	private List<Upgrade> m_offeredUpgrades;

	private double m_pendingFacebookScore = -1;

	protected new ResultsRewardsController m_controller
	{
		get { return base.m_controller as ResultsRewardsController; }
	}

	public RewardsComponent RewardsComponent
	{
		get { return m_rewardsComponent; }
	}

	private void OnEnable()
	{
		// Opening the screen after the finish marks the results as shown.
		if (RRApplication.Instance != null && RRApplication.Instance.Game.HasGameFinished && !RRApplication.Instance.Game.HasResultShown)
		{
			RRApplication.Instance.Game.NotifyResultsShown();
			ShowCarReward(RRApplication.Instance.Game.LastCarUnlockedId);
		}
	}

	/// <summary>
	/// A car unlocked by the race, an upgrade deserved or a cup's congratulations due is shown with
	/// the next button that leads on: to the upgrade on offer, to the completed cup's rewards, or
	/// back to the map.
	/// </summary>
	private void ShowCarReward(string p_carId)
	{
		UserProfile profile = UserProfilePersistence.Instance.UserProfile;
		m_carRewards.gameObject.SetActive(p_carId != null || profile.HasPendingUpgrade || profile.CongratsPending.Count > 0);
		if (p_carId != null)
		{
			m_carRewards.SetTitle("card_cars_unlocked");
			m_carRewards.SetCar(p_carId);
		}
		m_carRewards.SetNextButton(profile.HasPendingUpgrade, profile.CongratsPending.Count > 0);
	}

	/// <summary>
	/// The upgrade next button opens the offer: a button for each upgrade the player can get, named
	/// after it.
	/// </summary>
	public void ShowUpgradeOffer()
	{
		m_offeredUpgrades = RRApplication.Instance.Upgrades.GetAvailableUpgrades();
		for (int i = 0; i < m_upgradeButtons.Count; i++)
		{
			m_upgradeButtons[i].gameObject.SetActive(i < m_offeredUpgrades.Count);
			if (i < m_offeredUpgrades.Count)
			{
				m_upgradeButtons[i].GetComponentInChildren<Text>(true).text = TextLocalization.Localize(m_offeredUpgrades[i].ItemName);
			}
		}
		m_upgradeOffer.SetActive(true);
	}

	/// <summary>
	/// The chosen upgrade is installed; the offer closes and the next button leads on, to the
	/// completed cup's rewards or back to the map.
	/// </summary>
	public void OnUpgradeChosen(int p_index)
	{
		m_controller.OnInstallClick(m_offeredUpgrades[p_index]);
		m_upgradeOffer.SetActive(false);
		m_carRewards.SetNextButton(false, UserProfilePersistence.Instance.UserProfile.CongratsPending.Count > 0);
	}

	private void OnDestroy()
	{
		if (FacebookManager.Instance != null)
		{
			FacebookManager.Instance.OnLogin -= HandleFacebookLogin;
		}
	}

	public void SetNumberOfTokens(int p_numberOfTokens)
	{
		m_tokensText.text = p_numberOfTokens.ToString();
	}

	public void StoreFacebookScore(double p_seconds)
	{
		m_pendingFacebookScore = p_seconds;
	}

	public void SetShareBaloonVisibility(bool p_visible)
	{
		m_shareBaloon.SetActive(p_visible);
	}

	public void OnFacebookClick()
	{
		FacebookManager.Instance.OnLogin -= HandleFacebookLogin;
		FacebookManager.Instance.OnLogin += HandleFacebookLogin;
		m_controller.OnFacebookClick();
	}

	private void HandleFacebookLogin()
	{
		FacebookManager.Instance.OnLogin -= HandleFacebookLogin;
		if (m_pendingFacebookScore >= 0)
		{
			double seconds = m_pendingFacebookScore;
			m_pendingFacebookScore = -1;
			m_controller.StoreFacebookScore(seconds);
		}
	}
}
