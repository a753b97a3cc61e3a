/*
 * Shows speech bubbles for the player's car during a race. Initialize must run once the game and
 * player car exist. It builds per-type pools of localization keys from the car model id, hooks
 * game and car events and starts a loop of random speeches. Every trigger passes through
 * DisplayMessage, which shows nothing if speech is off or the results are up. It also waits while
 * a bubble is visible, keeps a minimum gap and makes a chance roll. Drawn keys are removed from
 * their pool, so each key shows at most once after Initialize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeechController : BaseController
{
	/// <summary>
	/// Number of numbered variants per type; their keys are numbered from 1 up to the count.
	/// </summary>
	public const int NITRO_SPEECH_COUNT = 2;
	public const int CRASH_SPEECH_COUNT = 3;
	public const int OVERTAKE_SPEECH_COUNT = 3;
	public const int RANDOM_SPEECH_COUNT = 5;

	[SerializeField]
	private List<string> m_rightSpeechKeys;

	/// <summary>
	/// Built from m_rightSpeechKeys; keys not in it go on the left side.
	/// </summary>
	private HashSet<string> m_rightSpeechHash;
	/// <summary>
	/// Created on first use in HasSaidSpeech.
	/// </summary>
	private HashSet<string> m_saidSpeeches;
	/// <summary>
	/// Keys not yet said, per type; a type falls silent once its list is empty.
	/// </summary>
	private Dictionary<SpeechType, List<string>> m_availableSpeechKeys;

	/// <summary>
	/// Starts at 0, so the first speech also needs TimeManager.time to reach
	/// m_minDelayBetweenSpeeches.
	/// </summary>
	private float m_lastSpeechTime;

	[Header("Intervals")]
	[SerializeField]
	private float m_minDelayBetweenSpeeches = 4f;
	[SerializeField]
	private float m_secondsBetweenRandomSpeeches = 10f;

	[Header("Speech Chances")]
	[SerializeField]
	[Range(0f, 1f)]
	private float m_nitroChance = 0.3f;
	[SerializeField]
	[Range(0f, 1f)]
	private float m_outOfNitroChance = 1f;
	[SerializeField]
	[Range(0f, 1f)]
	private float m_crashChance = 0.1f;
	[SerializeField]
	[Range(0f, 1f)]
	private float m_overtakeChance = 0.1f;
	[SerializeField]
	[Range(0f, 1f)]
	private float m_firstPlaceChance = 0.3f;
	[SerializeField]
	[Range(0f, 1f)]
	private float m_randomChance = 0.08f;

	protected override string m_path
	{
		get { return UIManager.ViewPath.SpeechView; }
	}

	protected new SpeechView m_view
	{
		get { return base.m_view as SpeechView; }
	}

	public void Initialize()
	{
		m_rightSpeechHash = new HashSet<string>(m_rightSpeechKeys);

		m_availableSpeechKeys = new Dictionary<SpeechType, List<string>>();
		Array speechTypes = Enum.GetValues(typeof(SpeechType));
		// Every enum value gets a list, so indexing m_availableSpeechKeys by any SpeechType
		// succeeds.
		foreach (SpeechType speechType in speechTypes)
		{
			m_availableSpeechKeys[speechType] = new List<string>();
		}

		RRApplication.Instance.Game.OnOvertake += HandleOnOvertake;
		RRApplication.Instance.Game.onPlayerChangePosition += HandlePlayerPositionChange;
		RRApplication.Instance.Game.PlayerCar.OnNitro += HandleOnNitro;
		RRApplication.Instance.Game.PlayerCar.OnNitroFail += HandleOnOutOfNitro;
		RRApplication.Instance.Game.PlayerCar.OnCarCollision += HandleCrash;

		// Keys depend on the player car's model id, so PlayerCar must already be set.
		InitializeKeyList(m_availableSpeechKeys[SpeechType.nitro], SpeechType.nitro, NITRO_SPEECH_COUNT);
		InitializeKeyList(m_availableSpeechKeys[SpeechType.crash], SpeechType.crash, CRASH_SPEECH_COUNT);
		InitializeKeyList(m_availableSpeechKeys[SpeechType.overtake], SpeechType.overtake, OVERTAKE_SPEECH_COUNT);
		InitializeKeyList(m_availableSpeechKeys[SpeechType.random], SpeechType.random, RANDOM_SPEECH_COUNT);
		// These two types have a single key without an index.
		InitializeKeyList(m_availableSpeechKeys[SpeechType.out_of_nitros], SpeechType.out_of_nitros, 1);
		InitializeKeyList(m_availableSpeechKeys[SpeechType.first_place], SpeechType.first_place, 1);

		StartCoroutine(StartRandomSpeech());
	}

	public SpeechSide GetSpeechSide(string p_key)
	{
		return m_rightSpeechHash.Contains(p_key) ? SpeechSide.Right : SpeechSide.Left;
	}

	private void HandlePlayerPositionChange(int p_position)
	{
		if (p_position == 1)
		{
			DisplayMessage(SpeechType.first_place);
		}
	}

	private void HandleCrash()
	{
		DisplayMessage(SpeechType.crash);
	}

	private IEnumerator StartRandomSpeech()
	{
		while (true)
		{
			// The loop waits first and only tries while the car is accelerating; with a chance of
			// 0.08, about one tick in 12.5 passes the roll.
			yield return new WaitForSeconds(m_secondsBetweenRandomSpeeches);

			if (RRApplication.Instance != null && RRApplication.Instance.Game.PlayerCar.IsAccelerating)
			{
				DisplayMessage(SpeechType.random);
			}
		}
	}

	private void HandleOnOvertake()
	{
		DisplayMessage(SpeechType.overtake);
	}

	private void HandleOnNitro(int p_nitrosLeft)
	{
		DisplayMessage(SpeechType.nitro);
	}

	private void HandleOnOutOfNitro()
	{
		DisplayMessage(SpeechType.out_of_nitros);
	}

	private void DisplayMessage(SpeechType p_speechType)
	{
		if (!UserProfilePersistence.Instance.UserProfile.SpeechOn || RRApplication.Instance.Game.HasResultShown)
		{
			return;
		}

		if (m_view.IsShowingMessage)
		{
			return;
		}

		// For example, with the last speech at 10.0 and a 4 s delay, a request at 13.5 is dropped
		// and one at 14.0 passes.
		if (TimeManager.time - m_lastSpeechTime < m_minDelayBetweenSpeeches)
		{
			return;
		}

		// The pool is checked before the roll, so GetSpeechKey never indexes an empty list.
		if (HasSpeechesLeft(p_speechType) && UnityEngine.Random.value <= GetSpeechChance(p_speechType))
		{
			DoDisplayMessage(p_speechType);
		}
	}

	private void DoDisplayMessage(SpeechType p_speechType)
	{
		string key = GetSpeechKey(p_speechType);
		// Time is recorded only when a bubble is shown, so dropped requests don't restart the gap.
		m_lastSpeechTime = TimeManager.time;
		m_view.DisplayMessage(key);
	}

	private float GetSpeechChance(SpeechType p_speechType)
	{
		switch (p_speechType)
		{
			case SpeechType.random:
				return m_randomChance;
			case SpeechType.nitro:
				return m_nitroChance;
			case SpeechType.out_of_nitros:
				return m_outOfNitroChance;
			case SpeechType.crash:
				return m_crashChance;
			case SpeechType.overtake:
				return m_overtakeChance;
			case SpeechType.first_place:
				return m_firstPlaceChance;
			default:
				// A chance of 0 lets the roll pass only when Random.value is exactly 0.
				Debug.Log("[SpeechController] Speech chance not set for " + p_speechType);
				return 0f;
		}
	}

	private string GetSpeechKey(SpeechType p_speechType)
	{
		// pick a random key and remove it so it is not said again
		List<string> keys = m_availableSpeechKeys[p_speechType];
		// The int overload of Random.Range excludes the upper bound, so the index is 0 to Count-1.
		int index = UnityEngine.Random.Range(0, keys.Count);
		string key = keys[index];
		keys.RemoveAt(index);
		return key;
	}

	private bool HasSpeechesLeft(SpeechType p_speechType)
	{
		return m_availableSpeechKeys[p_speechType].Count > 0;
	}

	private void InitializeKeyList(List<string> p_keyList, SpeechType p_speechType, int p_valueCount)
	{
		string carId = RRApplication.Instance.Game.PlayerCar.PlayerView.CarModelId;
		for (int i = 1; i <= p_valueCount; i++)
		{
			p_keyList.Add(BuildSpeechString(p_speechType, carId, i));
		}
	}

	private string BuildSpeechString(SpeechType p_speechType, string p_carId, int p_speechIndex)
	{
		string speechName = null;
		switch (p_speechType)
		{
			case SpeechType.out_of_nitros:
			case SpeechType.first_place:
				// For a car id "abc", crash index 2 gives speech_abc_crash2 and first_place gives
				// speech_abc_first_place.
				speechName = p_speechType.ToString();
				break;
			default:
				speechName = string.Format("{0}{1}", p_speechType.ToString(), p_speechIndex);
				break;
		}
		return string.Format("speech_{0}_{1}", p_carId, speechName);
	}

	private void OnDestroy()
	{
		// Each object in the chain may already be gone at teardown; game events are removed before
		// the car is checked.
		if (RRApplication.Instance == null)
		{
			return;
		}

		if (RRApplication.Instance.Game == null)
		{
			return;
		}

		RRApplication.Instance.Game.OnOvertake -= HandleOnOvertake;
		RRApplication.Instance.Game.onPlayerChangePosition -= HandlePlayerPositionChange;

		if (RRApplication.Instance.Game.PlayerCar == null)
		{
			return;
		}

		RRApplication.Instance.Game.PlayerCar.OnNitro -= HandleOnNitro;
		RRApplication.Instance.Game.PlayerCar.OnNitroFail -= HandleOnOutOfNitro;
		RRApplication.Instance.Game.PlayerCar.OnCarCollision -= HandleCrash;
	}

	public bool HasSaidSpeech(string p_key)
	{
		if (m_saidSpeeches == null)
		{
			m_saidSpeeches = new HashSet<string>();
		}

		// The first query for a key records it and returns false; each later query for it returns
		// true.
		if (!m_saidSpeeches.Contains(p_key))
		{
			m_saidSpeeches.Add(p_key);
			return false;
		}

		return true;
	}

	public enum SpeechSide
	{
		Left = 0,
		Right = 1,
	}

	public enum SpeechType
	{
		random = 0,
		nitro = 1,
		out_of_nitros = 2,
		crash = 3,
		overtake = 4,
		first_place = 5,
	}
}
