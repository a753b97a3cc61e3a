using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Race HUD texts and touch buttons; the buttons' press and release go to HudController.
/// </summary>
public class HudView : BaseView
{
	[SerializeField] private Text m_lapText;
	[SerializeField] private Text m_timeText;
	[SerializeField] private Text m_fuelText;
	[SerializeField] private PositionSuffixView m_positionText;
	[SerializeField] private Animation m_positionAnimation;
	[SerializeField] private Text m_countdownText;
	[SerializeField] private GameObject m_outOfFuel;
	[SerializeField] private GameObject m_nitroButton;
	[SerializeField] private Text m_nitroCountText;

	protected new HudController m_controller
	{
		get { return base.m_controller as HudController; }
	}

	private void Awake()
	{
		m_positionText.FindTextReference();
	}

	public void SetLap(int p_lap, int p_totalLaps)
	{
		m_lapText.text = p_lap + "/" + p_totalLaps;
	}

	/// <summary>
	/// The race time as minutes'seconds"hundredths, as the share message writes it.
	/// </summary>
	public void SetTime(float p_seconds)
	{
		System.TimeSpan time = System.TimeSpan.FromSeconds(p_seconds);
		m_timeText.text = string.Format("{0:00}'{1:00}\"{2:00}", (int)time.TotalMinutes, time.Seconds, time.Milliseconds / 10);
	}

	/// <summary>
	/// The fuel left, in percent of the tank.
	/// </summary>
	public void SetFuel(float p_normalized)
	{
		m_fuelText.text = Mathf.CeilToInt(p_normalized * 100f) + "%";
	}

	public void SetPosition(int p_position, bool p_animate)
	{
		m_positionText.UpdateText(p_position);
		if (p_animate && m_positionAnimation != null)
		{
			m_positionAnimation.Play();
		}
	}

	/// <summary>
	/// Null hides the countdown.
	/// </summary>
	public void SetCountdown(string p_text)
	{
		m_countdownText.gameObject.SetActive(p_text != null);
		m_countdownText.text = p_text ?? string.Empty;
	}

	public void ShowOutOfFuel()
	{
		m_outOfFuel.SetActive(true);
	}

	public void ShowNitroButton(bool p_show)
	{
		m_nitroButton.SetActive(p_show);
	}

	public void SetNitroCount(int p_count)
	{
		m_nitroCountText.text = p_count.ToString();
	}

	public void OnAcceleratorPress(bool p_pressed)
	{
		m_controller.PressAccelerator(p_pressed);
	}

	public void OnNitroPress(bool p_pressed)
	{
		m_controller.PressNitro(p_pressed);
	}
}
