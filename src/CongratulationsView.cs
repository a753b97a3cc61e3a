/*
 * Shows the congratulations screen once a cup is finished. It fills score cards and one of two
 * status panels, full completion or plain finish. Start resolves the cup from StaticData or, in
 * the editor, from a simulated id. With no cup it goes back to the map. Otherwise it builds the
 * numbers from player progress or the inspector's simulated values, calls ShowView, and records
 * the congratulations as given only for real data.
 */
using UnityEngine;
using UnityEngine.UI;
using com.branevia.retroracers.model.item.game.cup;

public class CongratulationsView : MonoBehaviour
{
	#region Internal classes

	[System.Serializable]
	private class ScoreCard
	{
		public Transform Parent;
		public Text Title;
		public Text Amount;
		public Text Total;

		public void SetCard(string p_title, int p_amount, int p_total)
		{
			Title.text = p_title;
			Amount.text = p_amount.ToString();
			// Writes the total with a leading slash, so the amount 3 and the total 5 show as "3"
			// and "/5".
			Total.text = "/" + p_total.ToString();
		}
	}

	[System.Serializable]
	private class CongratulationsCards
	{
		public ScoreCard Trophies;   
		public ScoreCard ProScores;   
		public ScoreCard Cars;   
		public ScoreCard Upgrades;   
	}

	[System.Serializable]
	private class CupStatus
	{
		public Transform Parent;
		public Transform Particles;
		public Text CupName;
		public Text CupDescription;

		public void Enable(bool p_enable = true)
		{
			Parent.gameObject.SetActive(p_enable);
			Particles.gameObject.SetActive(p_enable);
		}

		public void UpdateLocation(string p_namePart, string p_descriptionPart)
		{
			CupName.text = p_namePart;
			CupDescription.text = p_descriptionPart;
		}
	}

	[System.Serializable]
	private class CongratulationsStatus
	{
		public CupStatus Finished;   
		public CupStatus Completed100;   

		/// <summary>
		/// Turns on exactly one of the two panels and fills only that one. The localized name text
		/// is a format pattern that receives the cup name as {0}.
		/// </summary>
		public void SetStatus(bool p_completed, string p_cupName)
		{
			Completed100.Enable(p_completed);
			Finished.Enable(!p_completed);

			CupStatus status = p_completed ? Completed100 : Finished;

			string nameKey = p_completed ? c_cupCompletedKey : c_someCupKey;
			string descriptionKey = p_completed ? c_100PercentKey : c_youFinishedKey;

			status.UpdateLocation(string.Format(TextLocalization.Localize(nameKey), p_cupName), TextLocalization.Localize(descriptionKey));
		}
	}

	/// <summary>
	/// Serializable so simulated values can be typed in the inspector. Tokens is not part of cup
	/// progress and is set on its own.
	/// </summary>
	[System.Serializable]
	private class CongratulationsInfo
	{
		public int Tokens;
		public int RaceCount;
		public int GoldTrophies;
		public int ProScores;
		public int ProScoresTotal;
		public int CarsUnlocked;
		public int CarsTotal;
		public int UpgradesUnlocked;
		public int UpgradesTotal;

		public void SetFromCupProgress(CupProgress p_progress)
		{
			RaceCount = p_progress.RaceCount;
			GoldTrophies = p_progress.FirstPlaces;
			ProScores = p_progress.ProScores;
			ProScoresTotal = p_progress.ProScoreTotal;
			CarsUnlocked = p_progress.CarsUnlocked;
			CarsTotal = p_progress.CarsTotal;
			UpgradesUnlocked = p_progress.UpgradesUnlocked;
			UpgradesTotal = p_progress.UpgradesTotal;
		}
	}

	#endregion

	#region Editor Variables

	[Space(10)]
	[SerializeField] private bool m_simulate;
	[SerializeField] private string m_simulatedCup;
	[SerializeField] private bool m_useSimulatedInfo;
	/// <summary>
	/// Used only in the editor, and only when m_simulate and m_useSimulatedInfo are both set.
	/// </summary>
	[SerializeField] private CongratulationsInfo m_simulatedInfo;

	[Space(10)]
	[SerializeField] private Text m_title;
	[SerializeField] private MeshRenderer m_meshRenderer;
	[SerializeField] private Text m_coinCount;

	[SerializeField] private CongratulationsStatus m_status;
	[SerializeField] private CongratulationsCards m_cards;

	#endregion

	#region Constants

	private const string c_congratulationsKey = "congratulations_title";

	private const string c_goldTrophiesKey = "card_gold_trophies";
	private const string c_proScoresKey = "card_pro_scores";
	private const string c_carsUnlockedKey = "card_cars_unlocked";
	private const string c_upgradesKey = "card_upgrades";

	private const string c_youFinishedKey = "congratulations_you_finished";
	private const string c_someCupKey = "congratulations_some_cup";
	private const string c_cupCompletedKey = "congratulations_cup_completed";
	private const string c_100PercentKey = "congratulations_100_percent";

	#endregion

	private void Start()
	{
		var cup = GetCongratulationsCup();

		// If there isn't one, go back to the map.
		if (cup == null)
		{
			LoadingManager.LoadScene(EProjectScene.Map, 0.55f, false);
		}
		else if ( Application.isEditor && m_simulate && m_useSimulatedInfo )
		{
			ShowView(cup, m_simulatedInfo);
		}
		else
		{
			ShowView(cup, GetCongratulationsInfo(cup));
			// Skipped on the simulated path, so simulating in the editor does not mark the cup's
			// congratulations as given.
			UserProfilePersistence.Instance.SetCongratsGiven(cup.ItemId);
		}
	}

	private Cup GetCongratulationsCup()
	{
		string cupId = Application.isEditor && m_simulate ? m_simulatedCup : StaticData.CongratulationsCupId;

		var cup = GameItemContainer.Instance.GetGameItem<Cup>(cupId);
		// Clears the stored id after reading it, so a later visit to this scene without a new cup
		// finds none and returns to the map.
		StaticData.CongratulationsCupId = string.Empty;
		return cup;
	}

	private CongratulationsInfo GetCongratulationsInfo(Cup p_cup)
	{
		var progress = PlayerItemUtils.GetPlayerProgress(p_cup);

		var info = new CongratulationsInfo();
		info.Tokens = UserProfilePersistence.Instance.UserProfile.NumberOfTokens;
		info.SetFromCupProgress(progress);

		return info;
	}

	private void ShowView(Cup p_cup, CongratulationsInfo p_info)
	{
		// Parameters
		int raceCount = p_info.RaceCount;

		int goldTrophies = p_info.GoldTrophies;
		int proScores = p_info.ProScores;
		int proScoresTotal = p_info.ProScoresTotal;

		int carsUnlocked = p_info.CarsUnlocked;
		int carsTotal = p_info.CarsTotal;

		int upgradesUnlocked = p_info.UpgradesUnlocked;
		int upgradesTotal = p_info.UpgradesTotal;


		// Full completion check
		bool hasCompletedCupPro = PlayerItemUtils.HasCompletedCupPro(raceCount, goldTrophies, proScores, proScoresTotal, carsUnlocked, carsTotal, upgradesUnlocked, upgradesTotal);

		// Set Values
		m_coinCount.text = p_info.Tokens.ToString();
		m_title.text = TextLocalization.Localize(c_congratulationsKey);

		// The gold trophies card uses the cup's race count as its total.
		m_cards.Trophies.SetCard(TextLocalization.Localize(c_goldTrophiesKey), goldTrophies, raceCount);
		m_cards.ProScores.SetCard(TextLocalization.Localize(c_proScoresKey), proScores, p_info.ProScoresTotal);
		m_cards.Cars.SetCard(TextLocalization.Localize(c_carsUnlockedKey), carsUnlocked, p_info.CarsTotal);
		m_cards.Upgrades.SetCard(TextLocalization.Localize(c_upgradesKey), upgradesUnlocked, p_info.UpgradesTotal);

		m_status.SetStatus(hasCompletedCupPro, TextLocalization.Localize(p_cup.ItemName));
	}
}
