using System;
using System.Collections.Generic;
using Branevia.HorizonChase.Telemetry.Helper;
using com.branevia.retroracers.model.item.game.cup;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.player;
using com.branevia.retroracers.model.item.player.city;
using com.branevia.retroracers.model.item.player.cup;
using com.branevia.retroracers.model.item.player.race;
using com.branevia.retroracers.model.item.player.upgrade;

/// <summary>
/// The game's access to the player's profile: holds the current profile, changes it for its callers,
/// and stores it on the device and in the cloud through UserProfilePersistenceManager.
/// </summary>
public class UserProfilePersistence
{
	private static UserProfilePersistence m_instance;

	private UserProfilePersistenceManager m_manager;
	private bool m_dirty;

	public static UserProfilePersistence Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new UserProfilePersistence();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Raised with the new count when the token count is set with notification.
	/// </summary>
	public event Action<int> OnNumberOfTokensChange;

	/// <summary>
	/// Raised with the amount when tokens are added.
	/// </summary>
	public event Action<int> OnNumberOfTokensIncreased;

	/// <summary>
	/// The id of the car added last; the game clears it before checking for new cars.
	/// </summary>
	public string LastCarUnlockedId { get; set; }

	/// <summary>
	/// The current profile; until the first load it is the device copy.
	/// </summary>
	public UserProfile UserProfile { get; private set; }

	private UserProfilePersistence()
	{
		m_manager = new UserProfilePersistenceManager();
		UserProfile = m_manager.LoadLocalProfile();
	}

	/// <summary>
	/// Loads the profile from the device and the cloud copy; the result becomes the current profile,
	/// keeping the running session's telemetry data, which belong to this device.
	/// </summary>
	public void Load(Action<UserProfile> p_profileLoadedCallback = null)
	{
		m_manager.LoadProfile((UserProfile p_profile) =>
		{
			if (p_profile != null)
			{
				p_profile.TelemetryData = UserProfile.TelemetryData;
				UserProfile = p_profile;
			}
			p_profileLoadedCallback.SafeCall(p_profile);
		});
	}

	/// <summary>
	/// Stores the profile on the device and in the cloud; what was stored becomes the current profile.
	/// </summary>
	public void Save(UserProfile p_profile)
	{
		m_dirty = false;
		m_manager.SaveProfile(p_profile, (UserProfile p_savedProfile) =>
		{
			if (p_savedProfile != null)
			{
				UserProfile = p_savedProfile;
			}
		});
	}

	public void SaveCurrent()
	{
		Save(UserProfile);
	}

	/// <summary>
	/// Stores the current profile only when a change made through this class is not stored yet.
	/// </summary>
	public void CommitProfile()
	{
		if (m_dirty)
		{
			SaveCurrent();
		}
	}

	/// <summary>
	/// Erases the stored progress on the device and in the cloud; the session data is kept.
	/// </summary>
	public void ResetData()
	{
		m_manager.ResetData();
		UserProfile = UserProfile.CreateNewAndCopyTelemetryData(UserProfile);
		m_dirty = false;
	}

	/// <summary>
	/// Changes the current profile; the change is stored at the next commit.
	/// </summary>
	private void Change(Action<UserProfile> p_change)
	{
		p_change(UserProfile);
		m_dirty = true;
	}

	/// <summary>
	/// Stored at once, as a profile load that follows would otherwise replace it.
	/// </summary>
	public void SetShouldDoSocialLogin(bool p_value)
	{
		Change(p => p.ShouldDoSocialLogin = p_value);
		CommitProfile();
	}

	public void IncreaseNumberOfTokens(int p_amount)
	{
		Change(p => p.NumberOfTokens += p_amount);
		OnNumberOfTokensIncreased.SafeCall(p_amount);
	}

	public void SetNumberOfTokens(int p_numberOfTokens, bool p_notifyChanges)
	{
		Change(p => p.NumberOfTokens = p_numberOfTokens);
		if (p_notifyChanges)
		{
			OnNumberOfTokensChange.SafeCall(p_numberOfTokens);
		}
	}

	/// <summary>
	/// Tells the token listeners the current count again.
	/// </summary>
	public void NotifyNumberOfTokensRefresh()
	{
		OnNumberOfTokensChange.SafeCall(UserProfile.NumberOfTokens);
	}

	#region Player items

	/// <summary>
	/// Adds the item unless the profile has it; p_save marks the profile to be stored at the next commit.
	/// </summary>
	private void AddPlayerItem<T>(List<T> p_items, T p_item, bool p_save) where T : PlayerItem
	{
		if (!p_items.Contains(p_item))
		{
			p_items.Add(p_item);
		}
		m_dirty |= p_save;
	}

	/// <summary>
	/// A new cup, but a silent one, has the map play its unlock animation again.
	/// </summary>
	public void AddPlayerCupToUserProfile(PlayerCup p_cup, bool p_silent, bool p_save)
	{
		if (!p_silent && !UserProfile.Cups.Contains(p_cup))
		{
			UserProfile.HasSeenUnlockAnimation = false;
		}
		AddPlayerItem(UserProfile.Cups, p_cup, p_save);
	}

	public void AddPlayerCityToUserProfile(PlayerCity p_city, bool p_save)
	{
		AddPlayerItem(UserProfile.Cities, p_city, p_save);
	}

	public void AddPlayerRaceToUserProfile(PlayerRace p_race, bool p_save)
	{
		AddPlayerItem(UserProfile.Races, p_race, p_save);
	}

	public void AddPlayerCarModelToUserProfile(PlayerCarModel p_carModel, bool p_save)
	{
		LastCarUnlockedId = p_carModel.BaseGameItemId;
		AddPlayerItem(UserProfile.Cars, p_carModel, p_save);
	}

	public void AddPlayerUpgradeToUserProfile(PlayerUpgrade p_upgrade, bool p_save)
	{
		AddPlayerItem(UserProfile.Upgrades, p_upgrade, p_save);
	}

	#endregion

	#region Unlocks

	public void SetPendingUpgrade(bool p_value, bool p_save)
	{
		UserProfile.HasPendingUpgrade = p_value;
		m_dirty |= p_save;
	}

	public void SetClassicTuneUnlocked(bool p_value)
	{
		Change(p => p.ClassicTuneUnlockable.Unlocked = p_value);
	}

	public void SetFinalCarUnlocked(bool p_value)
	{
		Change(p => p.FinalCarUnlockable.Unlocked = p_value);
	}

	public void SetPixelCameraUnlocked(bool p_value)
	{
		Change(p => p.PixelCameraUnlockable.Unlocked = p_value);
	}

	public void SetUnlockedFullGame(bool p_value, UserProfile.UnlockMode p_unlockMode)
	{
		Change(p =>
		{
			p.UnlockedFullGame = p_value;
			p.UnlockedGameMode |= (byte)p_unlockMode;
		});
	}

	/// <summary>
	/// True when a bought full game counts on this platform: a mobile unlock anywhere, a TV unlock
	/// on a TV.
	/// </summary>
	public bool IsGameUnlocked()
	{
		UserProfile.UnlockMode mode = (UserProfile.UnlockMode)UserProfile.UnlockedGameMode;
		return UserProfile.UnlockedFullGame
			&& ((mode & UserProfile.UnlockMode.MobileUnlock) != 0
				|| (PlatformUtils.IsTV && (mode & UserProfile.UnlockMode.TvUnlock) != 0));
	}

	public void SetShownCreditsBeforeGameOver(bool p_value)
	{
		Change(p => p.ShownCreditsBeforeGameOver = p_value);
	}

	public void SetLastPlayedCup(string p_cupId)
	{
		Change(p => p.LastPlayedCup = p_cupId);
	}

	public void SetHasFinishedFirstRace(bool p_value)
	{
		Change(p => p.HasFinishedFirstRace = p_value);
	}

	#endregion

	#region Congratulations

	/// <summary>
	/// After a race of the cup: once the cup is newly finished, golden or completed 100%, its
	/// congratulations are pending in the profile until shown, and the cup is handed to the
	/// congratulations screen through StaticData. Time-trial events are not congratulated.
	/// </summary>
	public void UpdateCongratulations(string p_cupId)
	{
		Cup cup = GameItemContainer.Instance.GetGameItem<Cup>(p_cupId);
		if (cup == null || !GameItemContainer.Instance.GetValidCups().Contains(cup))
		{
			return;
		}

		bool finished = PlayerItemUtils.IsCupFinished(cup) && !UserProfile.CongratsFinished.Contains(p_cupId);
		bool completedPro = IsCupCompletedPro(cup) && !UserProfile.CongratsCompleted.Contains(p_cupId);
		bool due = finished || (PlayerItemUtils.IsCupGolden(cup) && !UserProfile.CongratsGolden.Contains(p_cupId)) || completedPro;
		if (due && !UserProfile.CongratsPending.Contains(p_cupId))
		{
			Change(p => p.CongratsPending.Add(p_cupId));
			if (finished)
			{
				ReportCupCompleted(cup, TelemetryCompletionType.Completed);
			}
			if (completedPro)
			{
				ReportCupCompleted(cup, TelemetryCompletionType.CompletedPro);
			}
		}

		if (UserProfile.CongratsPending.Contains(p_cupId))
		{
			StaticData.CongratulationsCupId = p_cupId;
		}
	}

	/// <summary>
	/// The cup's congratulations were shown: it is no longer pending, and what it has reached
	/// (finished, golden, completed 100%) is not congratulated again. Stored at once, as the screen
	/// commits nothing after it.
	/// </summary>
	public void SetCongratsGiven(string p_cupId)
	{
		Cup cup = GameItemContainer.Instance.GetGameItem<Cup>(p_cupId);
		Change(p =>
		{
			p.CongratsPending.Remove(p_cupId);
			if (cup != null)
			{
				AddOnce(p.CongratsFinished, p_cupId, PlayerItemUtils.IsCupFinished(cup));
				AddOnce(p.CongratsGolden, p_cupId, PlayerItemUtils.IsCupGolden(cup));
				AddOnce(p.CongratsCompleted, p_cupId, IsCupCompletedPro(cup));
			}
		});
		CommitProfile();
	}

	/// <summary>
	/// Reports the cup's completion with the races run in it and the sum of their best times, its
	/// achievement, and the game's completion once every cup has reached the same.
	/// </summary>
	private static void ReportCupCompleted(Cup p_cup, TelemetryCompletionType p_completionType)
	{
		int raceCount = 0;
		double totalTime = 0;
		foreach (Race race in GameItemUtils.GetAllRacesInCup(p_cup))
		{
			PlayerRace playerRace = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>(race.ItemId);
			if (playerRace != null)
			{
				raceCount += playerRace.TimesRaced;
				totalTime += playerRace.BestTime;
			}
		}
		TelemetryManager.DispatchCupCompleted(p_completionType, p_cup.ItemId, raceCount, (int)totalTime);

		bool pro = p_completionType == TelemetryCompletionType.CompletedPro;
		if (pro)
		{
			SocialManager.Instance.ReportCup100Achievement(p_cup.ItemId);
		}
		else
		{
			SocialManager.Instance.ReportCupCompletedAchievement(p_cup.ItemId);
		}

		if (GameItemContainer.Instance.GetValidCups().TrueForAll(cup => pro ? IsCupCompletedPro(cup) : PlayerItemUtils.IsCupFinished(cup)))
		{
			TelemetryManager.DispatchGameCompleted(p_completionType);
		}
	}

	private static bool IsCupCompletedPro(Cup p_cup)
	{
		CupProgress progress = PlayerItemUtils.GetPlayerProgress(p_cup);
		return PlayerItemUtils.HasCompletedCupPro(progress.RaceCount, progress.FirstPlaces, progress.ProScores, progress.ProScoreTotal,
			progress.CarsUnlocked, progress.CarsTotal, progress.UpgradesUnlocked, progress.UpgradesTotal);
	}

	private static void AddOnce(List<string> p_list, string p_cupId, bool p_reached)
	{
		if (p_reached && !p_list.Contains(p_cupId))
		{
			p_list.Add(p_cupId);
		}
	}

	#endregion

	#region Options

	public void SetMusic(bool p_value)
	{
		Change(p => p.MusicOn = p_value);
	}

	public void SetSFX(bool p_value)
	{
		Change(p => p.SFXOn = p_value);
	}

	public void SetSpeech(bool p_value)
	{
		Change(p => p.SpeechOn = p_value);
	}

	public void SetClassicTuneOn(bool p_value)
	{
		Change(p => p.ClassicTuneOn = p_value);
	}

	public void SetPixelCameraEnabled(bool p_value)
	{
		Change(p => p.PixelCameraOn = p_value);
	}

	public void SetSelectedLanguage(string p_language)
	{
		Change(p => p.SelectedLanguage = p_language);
	}

	public EInputType GetInputType()
	{
		return UserProfile.InputType;
	}

	/// <summary>
	/// Stored at once, as the input selection saves the choice when it is made.
	/// </summary>
	public void SetInputType(EInputType p_inputType)
	{
		Change(p => p.InputType = p_inputType);
		CommitProfile();
	}

	#endregion

	#region Map

	/// <summary>
	/// True when every flag of the step has been seen.
	/// </summary>
	public bool HasSeenTutorialStep(TutorialSteps p_step)
	{
		return (UserProfile.Tutorial & p_step) == p_step;
	}

	/// <summary>
	/// Stored at once, so the step's pop-up is not shown again after a restart.
	/// </summary>
	public void SetSeenTutorialStep(TutorialSteps p_step)
	{
		Change(p => p.Tutorial |= p_step);
		CommitProfile();
	}

	/// <summary>
	/// Stored at once, like the tutorial steps.
	/// </summary>
	public void SetSeenUnlockAnimation()
	{
		Change(p => p.HasSeenUnlockAnimation = true);
		CommitProfile();
	}

	/// <summary>
	/// Empty or null while no owned car is chosen.
	/// </summary>
	public string GetLastChosenCar()
	{
		return UserProfile.LastChosenCar;
	}

	public void SetLastChosenCar(string p_carId)
	{
		Change(p => p.LastChosenCar = p_carId);
	}

	#endregion

	#region Facebook

	public void SetLoggedToFacebook(bool p_value)
	{
		Change(p => p.IsLoggedToFacebook = p_value);
	}

	public void SetFacebookAutoLogin(bool p_value)
	{
		Change(p => p.FacebookAutoLogin = p_value);
	}

	#endregion

	#region Session

	public bool GetSessionRunning()
	{
		return UserProfile.TelemetryData.SessionRunning;
	}

	public long GetSessionStarted()
	{
		return UserProfile.TelemetryData.SessionStartedTicks;
	}

	public long GetSessionStopped()
	{
		return UserProfile.TelemetryData.SessionStoppedTicks;
	}

	public int GetSessionRaceCount()
	{
		return UserProfile.TelemetryData.SessionRaceCount;
	}

	/// <summary>
	/// Starts a new session at that time (UTC ticks), with no race in it yet.
	/// </summary>
	public void SetSessionStarted(long p_ticks)
	{
		Change(p =>
		{
			p.TelemetryData.SessionStartedTicks = p_ticks;
			p.TelemetryData.SessionRunning = true;
			p.TelemetryData.SessionRaceCount = 0;
		});
	}

	/// <summary>
	/// Stored at once, as it is stamped when the game is paused or quits.
	/// </summary>
	public void SetSessionStopped(long p_ticks)
	{
		Change(p => p.TelemetryData.SessionStoppedTicks = p_ticks);
		CommitProfile();
	}

	/// <summary>
	/// Counts a race start in the game's and the session's totals and in the current race's record.
	/// </summary>
	public void RegisterRaceStarted()
	{
		PlayerRace race = StaticData.Race == null ? null : PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>(StaticData.Race.ItemId);
		Change(p =>
		{
			p.TotalRaceCount++;
			p.TelemetryData.SessionRaceCount++;
			if (race != null)
			{
				race.TimesRaced++;
			}
		});
	}

	/// <summary>
	/// Adds a race's seconds to the total time raced, whether it was finished or ran out of fuel.
	/// </summary>
	public void RegisterRaceFinishedTime(float p_seconds, bool p_outOfFuel)
	{
		Change(p => p.TotalRaceTime += p_seconds);
	}

	/// <summary>
	/// Points gained in a race count towards the play-services event for reaching 100 points.
	/// </summary>
	public void CheckHasToSendIncrease100TokensEvent(int p_pointsDiff)
	{
		if (p_pointsDiff > 0)
		{
			SocialManager.Instance.ReportEvent(HCAndroidConstants.event_reach_100_points, (uint)p_pointsDiff);
		}
	}

	#endregion
}
