/*
 * Shows a localized speech line in the left or right bubble, on the side the controller gives for
 * the key, then hides it after m_displayDuration seconds; IsShowingMessage stays true between
 * showing and hiding.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Driver speech bubbles, one on each side; a line shows on the side SpeechController gives it for
/// a few seconds.
/// </summary>
public class SpeechView : BaseView
{
	[SerializeField] private GameObject m_leftBubble;
	[SerializeField] private Text m_leftText;
	[SerializeField] private GameObject m_rightBubble;
	[SerializeField] private Text m_rightText;
	[SerializeField] private float m_displayDuration = 3f;

	protected new SpeechController m_controller
	{
		get { return base.m_controller as SpeechController; }
	}

	public bool IsShowingMessage { get; private set; }

	public void DisplayMessage(string p_key)
	{
		// Any side other than Right uses the left bubble.
		bool right = m_controller.GetSpeechSide(p_key) == SpeechController.SpeechSide.Right;
		GameObject bubble = right ? m_rightBubble : m_leftBubble;
		Text text = right ? m_rightText : m_leftText;

		text.text = TextLocalization.Localize(p_key);
		StartCoroutine(ShowBubbleCR(bubble));
	}

	private IEnumerator ShowBubbleCR(GameObject p_bubble)
	{
		IsShowingMessage = true;
		p_bubble.SetActive(true);

		// WaitForSeconds counts scaled time, so a changed Time.timeScale stretches or shortens the
		// display.
		yield return new WaitForSeconds(m_displayDuration);

		p_bubble.SetActive(false);
		IsShowingMessage = false;
	}
}
