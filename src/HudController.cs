using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The race HUD: lap, position, start countdown, nitro and the touch buttons, whose presses reach
/// the input handler through the press events.
/// </summary>
public class HudController : BaseController
{
	public Action<bool> onLeftPress;
	public Action<bool> onRightPress;
	public Action<bool> onAcceleratorPress;
	public Action<bool> onNitroPress;

	private int m_totalLaps;
	private int m_lap = 1;
	private int m_position;

	protected override string m_path
	{
		get { return UIManager.ViewPath.HUD; }
	}

	protected new HudView m_view
	{
		get { return base.m_view as HudView; }
	}

	/// <summary>
	/// "1st", "2nd", "3rd", "4th", ... with 11th to 13th as exceptions.
	/// </summary>
	public static string GetOrdinal(int p_position)
	{
		string suffix = "th";
		if (p_position % 100 < 11 || p_position % 100 > 13)
		{
			switch (p_position % 10)
			{
				case 1: suffix = "st"; break;
				case 2: suffix = "nd"; break;
				case 3: suffix = "rd"; break;
			}
		}
		return p_position + suffix;
	}

	protected override void Start()
	{
		base.Start();

		RRApplication.Instance.Game.onPlayerChangePosition += HandlePositionChange;
		RRApplication.Instance.Game.onGameStart += HandleGameStart;

		// The game may have set laps and position before the view was found.
		if (m_view != null)
		{
			m_view.SetLap(m_lap, m_totalLaps);
			m_view.SetPosition(m_position, false);
			m_view.SetCountdown(null);
		}
		UpdateNitroState();
	}

	private void OnDestroy()
	{
		if (RRApplication.Instance == null || RRApplication.Instance.Game == null)
		{
			return;
		}

		RRApplication.Instance.Game.onPlayerChangePosition -= HandlePositionChange;
		RRApplication.Instance.Game.onGameStart -= HandleGameStart;

		if (RRApplication.Instance.Game.PlayerCar != null)
		{
			RRApplication.Instance.Game.PlayerCar.OnLapChange -= HandleLapChange;
			RRApplication.Instance.Game.PlayerCar.OnNitro -= HandleNitro;
		}
	}

	/// <summary>
	/// Keeps the race time and the fuel gauge up to date once the player's car has its tank.
	/// </summary>
	private void Update()
	{
		PlayerCar car = RRApplication.Instance.Game.PlayerCar;
		if (m_view == null || car == null || car.FuelTank == null)
		{
			return;
		}
		m_view.SetTime(car.LapTimes.TotalTime);
		m_view.SetFuel(car.FuelTank.FuelLevelNormalized);
	}

	public void SetTotalLaps(int p_totalLaps)
	{
		m_totalLaps = p_totalLaps;
		if (m_view != null)
		{
			m_view.SetLap(m_lap, m_totalLaps);
		}
	}

	/// <summary>
	/// p_animate plays the view's position change animation.
	/// </summary>
	public void SetPosition(int p_position, bool p_animate)
	{
		m_position = p_position;
		if (m_view != null)
		{
			m_view.SetPosition(p_position, p_animate);
		}
	}

	/// <summary>
	/// Counts 3, 2, 1 and GO a second each in game time, matching the 3.1 s the game waits.
	/// </summary>
	public void StartCountdown()
	{
		StopAllCoroutines();
		StartCoroutine(CountdownCR());
	}

	private IEnumerator CountdownCR()
	{
		for (int i = 3; i > 0; i--)
		{
			SetCountdown(i.ToString());
			yield return new WaitForSeconds(1f);
		}

		SetCountdown("GO");
		yield return new WaitForSeconds(1f);
		SetCountdown(null);
	}

	private void SetCountdown(string p_text)
	{
		if (m_view != null)
		{
			m_view.SetCountdown(p_text);
		}
	}

	public void OutOfFuelFinish()
	{
		if (m_view != null)
		{
			m_view.ShowOutOfFuel();
		}
	}

	/// <summary>
	/// The touch nitro button shows only for schemes that have no nitro button of their own.
	/// </summary>
	public void UpdateNitroState()
	{
		if (m_view == null)
		{
			return;
		}

		switch (UserProfilePersistence.Instance.UserProfile.InputType)
		{
			case EInputType.Controller:
			case EInputType.AppleRemoteTilt1:
			case EInputType.AppleRemoteTilt2:
			case EInputType.AppleRemoteAutoAccelerate1:
			case EInputType.AndroidRemoteClassic1:
			case EInputType.AndroidRemoteAutoAccelerate1:
			case EInputType.AndroidRemoteAutoAccelerate2:
				m_view.ShowNitroButton(false);
				break;
			default:
				m_view.ShowNitroButton(true);
				break;
		}
	}

	private void HandleGameStart()
	{
		RRApplication.Instance.Game.PlayerCar.OnLapChange += HandleLapChange;
		RRApplication.Instance.Game.PlayerCar.OnNitro += HandleNitro;
		HandleNitro(RRApplication.Instance.Game.PlayerCar.PropertyManager.RemainingNitroUses);
	}

	private void HandleLapChange(int p_lap)
	{
		// The lap past the last one is the finish, which shows no lap.
		if (p_lap > m_totalLaps)
		{
			return;
		}

		m_lap = p_lap;
		if (m_view != null)
		{
			m_view.SetLap(m_lap, m_totalLaps);
		}
	}

	private void HandlePositionChange(int p_position)
	{
		SetPosition(p_position, true);
	}

	private void HandleNitro(int p_nitrosLeft)
	{
		if (m_view != null)
		{
			m_view.SetNitroCount(p_nitrosLeft);
		}
	}

	internal void PressAccelerator(bool p_pressed)
	{
		onAcceleratorPress.SafeCall(p_pressed);
	}

	internal void PressNitro(bool p_pressed)
	{
		onNitroPress.SafeCall(p_pressed);
	}
}
