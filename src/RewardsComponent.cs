using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts up the race's rewards on the results screen: the position prize, the coins, the fuel
/// points and their total, then tells that the player's score is updated.
/// </summary>
public class RewardsComponent : MonoBehaviour
{
	[SerializeField] private Text m_positionPrizeText;
	[SerializeField] private Text m_coinsText;
	[SerializeField] private Text m_fuelText;
	[SerializeField] private Text m_totalText;
	[SerializeField] private GameObject m_newRecord;
	[SerializeField] private float m_countDuration = 0.5f;

	private bool m_skip;

	public event Action OnUpdatePlayerScore;

	public bool HasPlayedAnimation { get; private set; }

	private void OnEnable()
	{
		HasPlayedAnimation = false;
		m_skip = false;
		if (RRApplication.Instance != null && RRApplication.Instance.Game.HasGameFinished)
		{
			StartCoroutine(PlayAnimationCR());
		}
	}

	/// <summary>
	/// Jumps the counting to its end; the score update still follows.
	/// </summary>
	public void OnPartialSkipAnimation()
	{
		m_skip = true;
	}

	private IEnumerator PlayAnimationCR()
	{
		GameManager game = RRApplication.Instance.Game;
		m_newRecord.SetActive(false);

		yield return StartCoroutine(CountCR(m_positionPrizeText, game.PrizeEarnedByPosition));
		yield return StartCoroutine(CountCR(m_coinsText, game.NumberOfCoinsCollected));
		yield return StartCoroutine(CountCR(m_fuelText, game.RemainingFuel));
		yield return StartCoroutine(CountCR(m_totalText, game.PrizeEarnedByPosition + game.NumberOfCoinsCollected + game.RemainingFuel));

		m_newRecord.SetActive(game.HasNewScoreRecord);
		HasPlayedAnimation = true;
		OnUpdatePlayerScore.SafeCall();
	}

	private IEnumerator CountCR(Text p_text, int p_value)
	{
		float elapsed = 0f;
		while (!m_skip && elapsed < m_countDuration)
		{
			p_text.text = ((int)(p_value * elapsed / m_countDuration)).ToString();
			yield return null;
			elapsed += Time.deltaTime;
		}
		p_text.text = p_value.ToString();
	}
}
