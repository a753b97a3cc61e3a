/*
 * Runs one race scene: it resolves the race data when a level is opened directly and builds the
 * player car in Start. It then counts down, runs the car each frame, keeps the running order of
 * all cars and scores the result. InitializePlayerCar and StartGame work on the car made in Start,
 * so they must run after it. StartGame sets m_startTimers, then Update waits before starting the
 * HUD countdown and activates the car 3.1 seconds later. The race ends at the finish line or when
 * fuel runs out, both guarded by HasGameFinished. OnGameEnd scores and saves, and
 * NotifyResultsShown grants achievements.
 */
using Branevia.DoctorAudio;
using Branevia.Utilities;
using com.branevia.platform;
using com.branevia.retroracers;
using com.branevia.retroracers.model.item.game;
using com.branevia.retroracers.model.item.game.city;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.player.race;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Manages general execution flow for the game
/// </summary>
public class GameManager : MonoBehaviour 
{
    /// <summary>
    /// Set only by Activate. While it is false, Update runs the pre-race timers instead of the car.
    /// </summary>
    public bool HasGameStarted { get; private set; }
    /// <summary>
    /// Guards both race endings and SwitchCarPosition, so a race ends only once. RetryOrQuitGame
    /// also sets it, without any scoring.
    /// </summary>
    public bool HasGameFinished { get; private set; }
    public bool HasResultShown { get; private set; }

    public PlayerCar PlayerCar { get { return m_playerCar; } }
    public int TotalLaps
    {
        get { return m_totalLaps; } 
        set { m_totalLaps = value; }
    }
    /// <summary>
    /// RacePosition is zero-based with 0 as the leader, so this adds one: index 2 reads as 3rd
    /// place.
    /// </summary>
    public int PlayerPosition { get { return m_playerCar.RacePosition + 1; } }
    public int NumberOfCoinsCollected { get { return m_numberOfCoinsCollected; } }
    public int Collisions { get { return m_collisions; } }

    // Telemetry variables
    public bool HasNewScoreRecord;
    public bool HasNewTimeRecord;
    public int PrizeEarnedByPosition;
    public int RemainingFuel;
    public int EndPlayerPosition;
    public int PointsDiff;

    /// <summary>
    /// Copied from the profile in OnGameEnd; it is cleared there when the unlocked car is
    /// "cruiser".
    /// </summary>
    public string LastCarUnlockedId;

    // Externally set event delegates.
    public Action onGameStart;
    public Action onGameEnd;
    public Action onResultsShown;
    public Action<int> onPlayerChangePosition;
    public Action OnOvertake;

    private PlayerCar m_playerCar;
    private int m_totalLaps;
    /// <summary>
    /// Running order indexed by zero-based race position. Each car's RacePosition must equal its
    /// index, which SwitchCarPosition relies on.
    /// </summary>
    private System.Collections.Generic.List<BaseCar> m_allCars;
    private int m_numberOfCoinsCollected;
    private bool m_startTimers;
    private bool m_startCountdown;
    /// <summary>
    /// Used for two phases in turn: the wait before the countdown, then, reset to zero, the 3.1 s
    /// countdown itself.
    /// </summary>
    private float m_timeElapsed;
    private int m_collisions;

    /// <summary>
    /// True only when an earlier best time existed and was beaten. A first-ever time sets
    /// HasNewTimeRecord but not this flag.
    /// </summary>
    private bool m_reallyImprovedRaceTime;


    private void Awake()
    {
        // Initialize static data if loading a normal level.
        if (StaticData.Race == null)
        {
            // Runs only when no race was chosen before the load. The race is looked up by the
            // loaded scene name, so a scene opened directly still gets StaticData.Race. The item
            // is cast with as, so it is expected to be a Race.
            GameItem currentItem = GameItemContainer.Instance.GetGameItem(Application.loadedLevelName);

            if (currentItem != null)
            {
                StaticData.Race = currentItem as Race;

                // In some weird circumstance the player might not be able to have the 
                // last played cup stored, so this allows restarting
                UserProfilePersistence.Instance.SetLastPlayedCup(StaticData.Race.CupId);

                // A player-side race record is created when missing, so that GetPlayerRace finds
                // one at the end of the race.
                if (!PlayerItemContainer.Instance.HasPlayerItem(currentItem.ItemId))
                {
                    UserProfilePersistence.Instance.AddPlayerRaceToUserProfile(
                        new PlayerRace(StaticData.Race),
                        true);
                }
            }
        }
    }

	private void Start()
    {
        // The curve sampler on this transform becomes the track's reference sampler as well. Its
        // CurvePosition becomes the player car's position source.
        CurveSampler curveSampler = ComponentFactory<CurveSampler>.Get(transform);
        CurvePosition playerCurvePosition = curveSampler.gameObject.GetComponent<CurvePosition>();
        m_playerCar = new PlayerCar(playerCurvePosition);

        // Create layer for player view
        m_playerCar.View = ComponentFactory<PlayerCarTrackView>.Get(transform, false);
        m_playerCar.OnLapChange += HandlePlayerLapChange;

        m_totalLaps = RRApplication.Instance.RaceDataManager.Data.NumberOfLaps;
        m_numberOfCoinsCollected = 0;

        RRApplication.Instance.Track.ReferenceSampler = curveSampler;
        RRApplication.Instance.UI.HUD.SetTotalLaps(m_totalLaps);

        // Nothing race-related runs in Update until StartGame sets m_startTimers.
        m_startTimers = false;
        m_startCountdown = false;
        m_timeElapsed = 0;
	}

    private void OnDestroy()
    {
        // Both handlers are removed whether or not they are still attached; removing a handler
        // that is not attached has no effect.
        m_playerCar.OnLapChange -= HandlePlayerLapChange;
        m_playerCar.CarEngine.OnOutOfFuel -= OutOfFuelEndGame;
    }

    public void RetryOrQuitGame()
    {
        // Stops the car and its timer and marks the race finished without scoring, saving or
        // telemetry. The flag then also blocks a later fuel or finish-line ending.
        m_playerCar.LapTimes.StopTimer();
        m_playerCar.IsActive = false;
        HasGameFinished = true;
    }

    public void OutOfFuelEndGame()
    {
        // The HasGameFinished check keeps this from running after the finish line was crossed.
        // Unlike OnGameEnd, it records no best time or points.
        if (HasGameFinished)
            return;

        m_playerCar.LapTimes.StopTimer();
        m_playerCar.IsActive = false;
        HasGameFinished = true;

        DoctorAudio.StopAllSounds();
        RRApplication.Instance.UI.HUD.OutOfFuelFinish();

        // Register race time for review requests
        UserProfilePersistence.Instance.RegisterRaceFinishedTime(m_playerCar.LapTimes.TotalTime, true);

        // Send race fail event to telemetry
        PlayerRace race;
        if (GetPlayerRace(StaticData.Race, out race))
        {
            TelemetryManager.DispatchRaceFailed(
                race.TimesRaced,
                RRApplication.Instance.Upgrades.ActiveUpgradesMask,
                false);
        }

        SocialManager.Instance.ReportEvent(EventsDataHolder.GetOutOfFuelEventID(), 1);

        UserProfilePersistence.Instance.CommitProfile();
    }

    #region Handle car position

    private void HandlePlayerLapChange(int p_newLap)
    {
        // Fires only on the first lap number above TotalLaps, so with 3 laps it fires when the car
        // crosses into lap 4. HasGameFinished makes any later lap change a no-op.
        if ((p_newLap > m_totalLaps) && (!HasGameFinished))
        {
            // Prevent external Game Over actions
            m_playerCar.CarEngine.OnOutOfFuel -= OutOfFuelEndGame;

            // Stop race timer
            m_playerCar.LapTimes.StopTimer();

            // Stop all race sounds
            DoctorAudio.StopAllSounds();

            // The position is captured here, before the car is deactivated, and OnGameEnd then
            // uses it for the prize and best position.
            EndPlayerPosition = PlayerPosition;
            HasGameFinished = true;
            m_playerCar.IsActive = false;

            Instantiate(RRApplication.Instance.Resources.ImageFlasherPrefab);

            // External listeners run before OnGameEnd, so they see HasGameFinished as true but not
            // yet the new records or points.
            onGameEnd.SafeCall();
            OnGameEnd();
        }
    }

    #endregion

    #region Create cars

    public void InitializePlayerCar()
    {
        CarModel playerModel = RRApplication.Instance.CarModelManager.GetPlayerModel();
        CarMotorSoundsDataList motorSoundsDataList = RRApplication.Instance.Resources.MotorSoundsData;
        CarMotorSoundsDataList.MotorSoundData motorSoundsData = motorSoundsDataList.GetMotorSoundsForMotorType(playerModel.MotorType);

        // Base data, motor sounds and the model are set before the engine and model are built from
        // them.
        m_playerCar.SetBaseData(RRApplication.Instance.Resources.BasePlayerData);
        m_playerCar.SetMotorData(motorSoundsData.MotorSounds,
                                    playerModel.MinMotorPitch,
                                    playerModel.MaxMotorPitch,
                                    motorSoundsData.EngineMixerGroup);
        m_playerCar.SetCarModel(playerModel);

        // These 2 have to be called after SetCarModel for upgrade calculations to be correct
        m_playerCar.InitializeEngine();
        m_playerCar.InitializeModel(playerModel.ModelPrefab);

        // Apply car based offset for camera
        Transform cameraObjTransform = m_playerCar.PlayerView.transform.Find("camera_prefab");
        // Looks up the child named camera_prefab under the player view and offsets it according to
        // the chosen model.
        CarBasedCamera.ApplyOffset(cameraObjTransform, playerModel);

        // The fuel ending attached here is detached again by HandlePlayerLapChange at the finish
        // line.
        m_playerCar.CarEngine.OnOutOfFuel += OutOfFuelEndGame;
    }

    private void OnPlayerCollided()
    {
        m_collisions++;
    }

    #endregion

    #region Start race

    public void StartGame()
    {
        // These ids are set at every race start and cleared by CleanTelemetryValues after the race
        // telemetry is dispatched.
        TelemetryManager.Instance.CurrentRaceId = StaticData.Race.ItemId;
        TelemetryManager.Instance.CurrentCarId = RRApplication.Instance.CarModelManager.PlayerCarId;

        ConfigureCarPositions();

        // This needs to be called after ConfigureCarPositions
        m_startTimers = true;

        CurveSampler referenceSampler = RRApplication.Instance.Track.ReferenceSampler;
        referenceSampler.IsActive = true;

        // Initialize player and race order
        int totalCars = RRApplication.Instance.EnemyCars.EnemyCarCount + 1;

        m_playerCar.Evaluator.Initialize(
            RRApplication.Instance.GridPositioner.GetSplinePercentageForPosition(totalCars + RRApplication.Instance.Configuration.AdditionalPlayerPositionFractionInGrid, -referenceSampler.ReferenceNodePercentage),
            RRApplication.Instance.Resources.MinimapPrefabs.PlayerPrefab);

        m_playerCar.ForceLateralOffset(RRApplication.Instance.GridPositioner.GetCentralLateralOffset(totalCars));

        RRApplication.Instance.UI.HUD.SetPosition(totalCars, false);
        RRApplication.Instance.Track.TrackPlayerOffset = referenceSampler.ReferenceNodePercentage;

        // Per-race handlers are attached here and removed in OnGameEnd, and the collision count
        // restarts at zero.
        m_playerCar.OnCoinCollect += HandlePlayerCoinCollect;
        m_playerCar.OnCarCollision += OnPlayerCollided;
        m_collisions = 0;

        UserProfilePersistence.Instance.RegisterRaceStarted();
        SocialManager.Instance.ReportEvent(EventsDataHolder.GetStartedRaceEventID(TelemetryManager.Instance.CurrentRaceId), 1);
        SocialManager.Instance.ReportEvent(EventsDataHolder.GetRacedWithCarEventID(TelemetryManager.Instance.CurrentCarId), 1);
    }
    #endregion
    /// <summary>
    /// Returns false with a null output for a null race, or when no player record exists for that
    /// race id.
    /// </summary>
    private bool GetPlayerRace(Race p_race, out PlayerRace p_playerRace)
    {
        if (p_race == null)
        {
            p_playerRace = null;
            return false;
        }

        p_playerRace = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>(p_race.ItemId);
        return (p_playerRace != null);
    }

    #region Progress tracking

    private void HandlePlayerCoinCollect()
    {
        // Picks the sound by comparing the counter with the race's coin total. Below the total it
        // plays the normal pickup sound, and at or above it the all-coins shine. The counter
        // itself is raised only by RegisterCollectedCoin.
        if (m_numberOfCoinsCollected < StaticData.Race.NumberOfCoins)
        {
            DoctorAudio.Play("sfx_ui_getcoin", false);
        }
        else
        {
            DoctorAudio.Play("sfx_ui_trackcoinscaught_shine", false);
        }
    }

    #region Game Over

    private void OnGameEnd()
    {
        m_playerCar.OnCoinCollect -= HandlePlayerCoinCollect;
        m_playerCar.OnCarCollision -= OnPlayerCollided;

        // Play racw win snapshot
        AudioManager.Instance.SetResultsSnapshot();
        DoctorAudio.StopAllSounds();

        // Update player profile race information
        PlayerRace playerRace;
        // Without a player record nothing is scored or saved; only the handlers are removed and
        // the sounds stopped.
        if (!GetPlayerRace(StaticData.Race, out playerRace))
            return;

        City city = GameItemContainer.Instance.GetGameItem<City>(StaticData.Race.CityId);
        // Bonus cities, and cups whose id contains "ev_", give no fuel points.
        bool hasToGiveFuel = !city.IsBonus && !city.CupId.Contains("ev_");
        // Fuel left maps to 0 to 10 points, rounded up: a tank at 0.34 gives ceil(3.4) = 4, and a
        // full tank gives 10, which the Min also caps.
        RemainingFuel = hasToGiveFuel ? Mathf.Min(Mathf.CeilToInt(m_playerCar.FuelTank.FuelLevelNormalized * 10), 10) : 0;

        PrizeEarnedByPosition = PlayerItemValidator.GetTokensCollected(playerRace.BaseGameItemId, EndPlayerPosition);
        // Example: a 5-token prize, 12 coins and 4 fuel points give 21. PointsDiff compares that
        // with the stored total of the three parts, so it can be negative.
        int pointsEarnedInRace = PrizeEarnedByPosition + NumberOfCoinsCollected + RemainingFuel;

        // Get old points
        int oldPoints = playerRace.CoinsCollected + playerRace.TokensCollected + playerRace.FuelRemaining;
        PointsDiff = pointsEarnedInRace - oldPoints;

        // Check if it is the first time the player played and set the result 
        // This is to make sure the game isn't shown positive results if the player has 
        // a bestPosition of zero and comes in last place
        if ((playerRace.BestPosition <= 0) || (playerRace.BestPosition > EndPlayerPosition))
        {
            playerRace.BestPosition = EndPlayerPosition;
        }

        // Make sure time is set either if it's the first record or it is the new best.
        HasNewTimeRecord = false;
        m_reallyImprovedRaceTime = false;
        TimeSpan raceTime = TimeSpan.FromSeconds(m_playerCar.LapTimes.TotalTime);
        // A BestTime under 0.01 s counts as no record. Stored 0 and a 95 s race set only
        // HasNewTimeRecord; stored 100 and 95 s set both flags; stored 90 and 95 s set neither.
        if (playerRace.BestTime < 0.01 || raceTime.TotalSeconds < playerRace.BestTime)
        {
            // Check if this race counts as a new best (not the first time ever played)
            HasNewTimeRecord = true;
            if (playerRace.BestTime > 0.01)
            {
                m_reallyImprovedRaceTime = true;
            }

            playerRace.BestTime = raceTime.TotalSeconds;
        }

        // Receives the raw race time whether or not it is a record.
        RRApplication.Instance.UI.ResultsRewards.StoreFacebookScore(raceTime.TotalSeconds);

        HasNewScoreRecord = false;
        // Ensure tokens are updated if it's the first time the player plays or a new score has been reached
        if (pointsEarnedInRace > playerRace.Score)
        {
            HasNewScoreRecord = true;
            playerRace.TokensCollected = PrizeEarnedByPosition;
            playerRace.CoinsCollected = NumberOfCoinsCollected;
            playerRace.FuelRemaining = RemainingFuel;
        }

        // Gets PointsDiff before the profile is saved.
        UserProfilePersistence.Instance.CheckHasToSendIncrease100TokensEvent(PointsDiff);
        // Register race time for review requests
        UserProfilePersistence.Instance.RegisterRaceFinishedTime(m_playerCar.LapTimes.TotalTime, false);

        // Commit changes to disk
        UserProfilePersistence.Instance.SaveCurrent();

        // Generate new cars if needed
        PlayerItemValidator.Validate(false);

        // Generate new pro scores, if this is the case
        PlayerItemValidator.ValidateProScore(StaticData.Race, PrizeEarnedByPosition, NumberOfCoinsCollected);

        UserProfilePersistence.Instance.UpdateCongratulations(StaticData.Race.CupId);

        // The "cruiser" unlock is dropped both from the profile and from this field, so it is not
        // passed on as a new unlock.
        LastCarUnlockedId = UserProfilePersistence.Instance.LastCarUnlockedId;
        if (LastCarUnlockedId != null && LastCarUnlockedId.Equals("cruiser", StringComparison.OrdinalIgnoreCase))
        {
            UserProfilePersistence.Instance.LastCarUnlockedId = null;
            LastCarUnlockedId = null;
        }

        // Errors from reporting and telemetry are swallowed so they cannot undo the finish. The
        // first race is marked finished after the telemetry has read the mark, then the profile is
        // committed.
        try
        {
            // Report leaderboard score (total tokens earned)
            SocialManager.Instance.ReportScore(UserProfilePersistence.Instance.UserProfile.NumberOfTokens);

            // Send telemetry stats
            TelemetryManager.DispatchRaceCompleted(new RaceResultsData
            {
                CollectedCoinsRatio = (float)NumberOfCoinsCollected / (float)StaticData.Race.NumberOfCoins,
                RemainingFuelRatio = m_playerCar.FuelTank.FuelLevelNormalized,
                PlayerPosition = EndPlayerPosition,
                RaceTime = m_playerCar.LapTimes.TotalTime,
                RaceTimesPlayed = playerRace.TimesRaced,
                UpgradesUsed = RRApplication.Instance.Upgrades.ActiveUpgradesMask
            });

            // Runs only when reporting and dispatch did not throw, since it sits inside the try.
            CleanTelemetryValues();
        }
        catch
        {
        }

        UserProfilePersistence.Instance.SetHasFinishedFirstRace(true);

        UserProfilePersistence.Instance.CommitProfile();
    }

    public void NotifyResultsShown()
    {
        PlayerRace playerRace;
        if (GetPlayerRace(StaticData.Race, out playerRace))
        {
            // Achievements are checked only for races whose base item id does not contain
            // "tutorial".
            if (!playerRace.BaseGameItemId.Contains("tutorial"))
            {
                // Needs zero collisions and first place, which is an EndPlayerPosition of 1.
                if (Collisions < 1 && EndPlayerPosition < 2)
                {
                    SocialManager.Instance.ReportAchievement(AchievementDataHolder.GetAchievementId(AchievementDataHolder.AchievementType.NotASingleScratch));
                }

                // Needs the full prize, every coin and all 10 fuel points: a 5-token prize and 12
                // coins need at least 27.
                if ((PrizeEarnedByPosition + NumberOfCoinsCollected + RemainingFuel) >= (StaticData.Race.TokenPrize + StaticData.Race.NumberOfCoins + 10))
                {
                    SocialManager.Instance.ReportAchievement(AchievementDataHolder.GetAchievementId(AchievementDataHolder.AchievementType.FullSpeedAhead));
                }

                if (m_reallyImprovedRaceTime)
                {
                    SocialManager.Instance.ReportAchievement(AchievementDataHolder.GetAchievementId(AchievementDataHolder.AchievementType.RoomForImprovements));
                }
            }
        }

        // The flag is set and the car animations are stopped before onResultsShown listeners run.
        HasResultShown = true;
        this.PlayerCar.View.AnimController.StopAll();
        onResultsShown.SafeCall();
    }

    #endregion // Game Over

    #endregion

    #region Game Logic

    // Update is called once per frame
    private void Update()
    {
        // Before the race starts there are two phases. Update waits TimeBeforeRaceCountdown
        // seconds and starts the HUD countdown with the timer reset, then calls Activate after
        // more than 3.1 s.
        if (HasGameStarted)
        {
            m_playerCar.Update();

            // The track view offset follows the car's current speed on every frame.
            RRApplication.Instance.Track.SetViewOffset(GetCarSpeed());
        }
        else if (m_startTimers)
        {
            if (m_startCountdown)
            {
                m_timeElapsed += TimeManager.deltaTime;

                if (m_timeElapsed > 3.1f)
                {
                    Activate();
                }
            }
            else
            {
                m_timeElapsed += TimeManager.deltaTime;

                if (m_timeElapsed > RRApplication.Instance.Configuration.TimeBeforeRaceCountdown)
                {
                    m_timeElapsed = 0;
                    m_startCountdown = true;
                    RRApplication.Instance.UI.HUD.StartCountdown();
                }
            }
        }
    }

    private void LateUpdate()
    {
        if (HasGameStarted)
        {
            m_playerCar.LateUpdate();
        }
    }

    public float GetCarSpeed()
    {
        return m_playerCar.CurrentSpeed;
    }

    private System.Collections.IEnumerator ActivateAfterFrames(int p_frames)
    {
        for (int i = 0; i < p_frames; ++i)
        {
            yield return null;
        }

        Activate();
    }

    /// <summary>
    /// Runs the same wait, countdown and activate sequence as Update's timers, but timed with
    /// WaitForSeconds.
    /// </summary>
    private System.Collections.IEnumerator StartGameCR()
    {
        // Wait until camera has finished tweening in
        yield return new WaitForSeconds(RRApplication.Instance.Configuration.TimeBeforeRaceCountdown);

        RRApplication.Instance.UI.HUD.StartCountdown();

        // Wait until countdown is done
        yield return new WaitForSeconds(3.1f);

        Activate();
    }

    private void Activate()
    {
        // Sets the flag that switches Update and LateUpdate from timers to driving the car, then
        // notifies onGameStart.
        HasGameStarted = true;
        m_playerCar.IsActive = true;
        onGameStart.SafeCall();
    }

    private void ConfigureCarPositions()
    {
        SetAllCars(RRApplication.Instance.EnemyCars.EnemyCars, m_playerCar);
    }

    private System.Collections.IEnumerator RestartAfterSeconds(float p_seconds)
    {
        yield return new WaitForSeconds(p_seconds);
        // Reloads the scene that is currently loaded after the given delay.
        UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
    }
    #endregion

    #region Position system

    /// <summary>
    /// Enemies take positions 0 to n-1 in list order and the player is placed last at n. For
    /// example, 5 enemies put the player at index 5, shown as 6th.
    /// </summary>
    public void SetAllCars(System.Collections.Generic.List<EnemyCar> p_enemyCars, BaseCar p_playerCar)
    {
        m_allCars = new System.Collections.Generic.List<BaseCar>();

        int index = 0;
        
        for (index = 0; index < p_enemyCars.Count; index++)
        {
            m_allCars.Add(p_enemyCars[index]);
            p_enemyCars[index].RacePosition = index;
        }

        m_allCars.Add(p_playerCar);
        p_playerCar.RacePosition = index;
    }

    /// <summary>
    /// p_carOrder is read by keys 0 to Count-1, so it must hold each of those keys. Without a
    /// reset, existing slots are overwritten, extra ones appended and later slots kept. The cars'
    /// RacePosition values are not changed here.
    /// </summary>
    public void SetOrder(System.Collections.Generic.Dictionary<int, BaseCar> p_carOrder, bool p_resetList = true)
    {
        if (p_resetList)
            m_allCars = new System.Collections.Generic.List<BaseCar>();

        for (int i = 0; i < p_carOrder.Count; i++)
        {
            if (i < m_allCars.Count)
                m_allCars[i] = p_carOrder[i];
            else
                m_allCars.Add(p_carOrder[i]);
        }
    }

    /// <summary>
    /// Treats the passing car as directly behind the passed one: the passed car's index i gets the
    /// passer and i+1 the passed car. A passed car at 2 becomes 3 (4th) and the passer 2 (3rd). The
    /// events carry one-based places: index+2 when the player is passed, index+1 when the player
    /// passes.
    /// </summary>
    public void SwitchCarPosition(BaseCar p_carThatPassed, BaseCar p_carThatWasPassed)
    {
        if (HasGameFinished)
            return;

        // Inverts car positions in list
        int index = p_carThatWasPassed.RacePosition;
        m_allCars[index] = p_carThatPassed;
        m_allCars[index + 1] = p_carThatWasPassed;
        p_carThatPassed.RacePosition = index;
        p_carThatWasPassed.RacePosition = index + 1;

        if (p_carThatWasPassed is PlayerCar)
        {
            onPlayerChangePosition.SafeCall(index + 2);
        }
        if (p_carThatPassed is PlayerCar)
        {
            onPlayerChangePosition.SafeCall(index + 1);
            OnOvertake.SafeCall();
        }
    }

    /// <summary>
    /// Takes a zero-based position and returns null when the list is not built yet or the index is
    /// past its end.
    /// </summary>
    public BaseCar GetCarAtPosition(int p_index)
    {
        // Make sure race has started
        if ((m_allCars == null) || (m_allCars.Count <= p_index))
        {
            Debug.Log("[GameManager] Cannot find find car at position " + p_index);
            return null;
        }

        return m_allCars[p_index];
    }

    internal BaseCar GetNextCar(int p_racePosition)
    {
        // The car ahead is one index lower, so the leader at position 0 gets null.
        int nextRacePosition = p_racePosition - 1;

        if (nextRacePosition < 0)
        {
            return null;
        }
        else
        {
            return m_allCars[nextRacePosition];
        }
    }

    #endregion // Position system

    #region Coin Collection

    internal void RegisterCollectedCoin()
    {
        // The only place the coin count rises; Start resets it, and the coin sound and scoring
        // read it.
        m_numberOfCoinsCollected++;
    }

    #endregion // Coin Collection

    /// <summary>
    /// Clears the ids that StartGame set, once the race telemetry has been dispatched.
    /// </summary>
    private void CleanTelemetryValues()
    {
        TelemetryManager.Instance.CurrentRaceId = null;
        TelemetryManager.Instance.CurrentCarId = null;
    }
}
