/*
 * Tracks play sessions, sends gameplay telemetry events, and forwards some milestones to
 * SocialManager as platform events. A single persistent component, created on demand by Instance,
 * watches launch, pause, resume and quit. It keeps session start and stop timestamps in
 * UserProfilePersistence, and after more than 15 minutes away it closes the session and opens a
 * new one. Static Dispatch methods fill an event builder from their arguments, the current race
 * and car ids, and profile totals, then submit it to TelemetryService.
 */
using Branevia.HorizonChase.Telemetry.Helper;
using Branevia.HorizonChase.Telemetry.Model;
using UnityEngine;

public class TelemetryManager : MonoBehaviour {
    private string m_currentRaceId;
    private string m_currentCarId;

    private static TelemetryManager m_instance;

    /// <summary>
    /// Creates a new GameObject carrying this component on first access; its Awake registers it and
    /// keeps it across scene loads.
    /// </summary>
    public static TelemetryManager Instance {
        get {
            if (m_instance == null) {
                GameObject go = new GameObject("TelemetryManager");
                m_instance = go.AddComponent<TelemetryManager>();
            }
            return m_instance;
        }
    }

    private void Awake() {
        // A second copy removes only its component and leaves its GameObject in place.
        if (m_instance != null && m_instance != this) {
            Destroy(this);
            return;
        }

        m_instance = this;
        // Passing the component keeps its whole GameObject alive across scene loads.
        DontDestroyOnLoad(this);
    }

    private void Start() {
        // Launch counts as the app running, so a stale or missing session is resolved at startup.
        CheckSessionDuration(true);
    }

    /// <summary>
    /// Events never carry an empty race id, because a null or empty value reads as "Invalid";
    /// CurrentCarId behaves the same.
    /// </summary>
    public string CurrentRaceId {
        get {
            return string.IsNullOrEmpty(m_currentRaceId) ? "Invalid" : m_currentRaceId;
        }

        set {
            m_currentRaceId = value;
        }
    }

    public string CurrentCarId {
        get {
            return string.IsNullOrEmpty(m_currentCarId) ? "Invalid" : m_currentCarId;
        }

        set {
            m_currentCarId = value;
        }
    }

    private void OnDestroy() {
        if (Instance == this) {
            m_instance = null;
        }
    }

    private void OnApplicationPause(bool p_paused) {
        // Pausing records the stop time; resuming runs the session check and reports app
        // activation.
        CheckSessionDuration(!p_paused);
        if (!p_paused) {
            FacebookManager.Instance.TrackAppActivation();
        }
    }

    private void OnApplicationQuit() {
        CheckSessionDuration(false);
    }

    /// <summary>
    /// Session times are UTC ticks kept in UserProfilePersistence, so they survive restarts.
    /// Example: started 10:00, stopped 10:30, resumed 10:50; the 20-minute gap exceeds 15, so a
    /// 1800-second session is reported and a new one begins. Resuming at 10:40 instead continues
    /// the same session without touching its timestamps.
    /// </summary>
    private void CheckSessionDuration(bool p_appRunning) {
        if (p_appRunning) {
            if (UserProfilePersistence.Instance.GetSessionRunning()) {
                System.DateTime sessionEnded = new System.DateTime(UserProfilePersistence.Instance.GetSessionStopped(), System.DateTimeKind.Utc);
                System.DateTime now = System.DateTime.UtcNow;
                if ((now - sessionEnded).TotalMinutes > 15d) {
                    System.DateTime sessionStarted = new System.DateTime(UserProfilePersistence.Instance.GetSessionStarted(), System.DateTimeKind.Utc);
                    // Duration runs from start to the last stop, not to now, so time away is left
                    // out.
                    DispatchSessionEnded((int)(sessionEnded - sessionStarted).TotalSeconds, UserProfilePersistence.Instance.GetSessionRaceCount());
                    // Start and stop are both reset to now so the next check measures from the new
                    // session.
                    UserProfilePersistence.Instance.SetSessionStarted(System.DateTime.UtcNow.Ticks);
                    UserProfilePersistence.Instance.SetSessionStopped(System.DateTime.UtcNow.Ticks);
                    DispatchSessionStarted();
                }
            } else {
                // No session in progress, so one is opened immediately.
                UserProfilePersistence.Instance.SetSessionStarted(System.DateTime.UtcNow.Ticks);
                UserProfilePersistence.Instance.SetSessionStopped(System.DateTime.UtcNow.Ticks);
                DispatchSessionStarted();
            }
        } else {
            // Going to background or quitting only stamps the stop time; whether the session ended
            // is decided at the next resume or launch.
            UserProfilePersistence.Instance.SetSessionStopped(System.DateTime.UtcNow.Ticks);
        }
    }

    private int GetTotalRaceCount() {
        return UserProfilePersistence.Instance.UserProfile.TotalRaceCount;
    }

    private int GetTotalTokens() {
        return UserProfilePersistence.Instance.UserProfile.NumberOfTokens;
    }

    private int GetTotalRacedTime() {
        // Floored to whole seconds, e.g. 93.7 becomes 93.
        return Mathf.FloorToInt(UserProfilePersistence.Instance.UserProfile.TotalRaceTime);
    }

    public static void DispatchSessionStarted() {
        // No fields are set on this builder before it is built.
        SessionStartedEvent.SessionStartedEventBuilder builder = new SessionStartedEvent.SessionStartedEventBuilder();
        Branevia.HorizonChase.Services.TelemetryService.SubmitEvent(builder.Build());
    }

    public static void DispatchSessionEnded(int p_gameplayTime, int p_raceCount) {
        SessionEndedEvent.SessionEndedEventBuilder builder = new SessionEndedEvent.SessionEndedEventBuilder();
        builder.SessionGameplayTime = p_gameplayTime;
        builder.SessionRaceCount = p_raceCount;
        Branevia.HorizonChase.Services.TelemetryService.SubmitEvent(builder.Build());
    }

    public static void DispatchUpgradeUnlocked(string p_upgradeId) {
        UpgradeUnlockedEvent.UpgradeUnlockedEventBuilder builder = new UpgradeUnlockedEvent.UpgradeUnlockedEventBuilder();
        // Static dispatchers read through Instance, which creates the component if none exists
        // yet.
        builder.GameRaceCount = Instance.GetTotalRaceCount();
        builder.RaceId = Instance.CurrentRaceId;
        builder.UpgradeId = p_upgradeId;
        Branevia.HorizonChase.Services.TelemetryService.SubmitEvent(builder.Build());
    }

    public static void DispatchCarUnlocked(string p_carId) {
        CarUnlockedEvent.CarUnlockedEventBuilder builder = new CarUnlockedEvent.CarUnlockedEventBuilder();
        builder.CarId = p_carId;
        builder.GameRaceCount = Instance.GetTotalRaceCount();
        builder.RaceId = Instance.CurrentRaceId;
        Branevia.HorizonChase.Services.TelemetryService.SubmitEvent(builder.Build());

        // Also reported as a platform event; ReportEvent does nothing while signed out or when the
        // mapped id is null or empty.
        SocialManager.Instance.ReportEvent(EventsDataHolder.GetUnlockedCarEventID(p_carId));
    }

    public static void DispatchCupCompleted(TelemetryCompletionType p_completionType, string p_cupId, int p_cupRaceCount, int p_cupTotalTime) {
        CupCompletedEvent.CupCompletedEventBuilder builder = new CupCompletedEvent.CupCompletedEventBuilder();
        builder.CompletionType = p_completionType;
        builder.CupId = p_cupId;
        builder.CupRaceCount = p_cupRaceCount;
        builder.CupTotalTime = p_cupTotalTime;
        Branevia.HorizonChase.Services.TelemetryService.SubmitEvent(builder.Build());
    }

    public static void DispatchCupUnlocked(string p_cupId) {
        CupUnlockedEvent.CupUnlockedEventBuilder builder = new CupUnlockedEvent.CupUnlockedEventBuilder();
        builder.RaceId = Instance.CurrentRaceId;
        builder.CupId = p_cupId;
        builder.GameRaceCount = Instance.GetTotalRaceCount();
        Branevia.HorizonChase.Services.TelemetryService.SubmitEvent(builder.Build());

        SocialManager.Instance.ReportEvent(EventsDataHolder.GetUnlockedCupEventID(p_cupId));
    }

    public static void DispatchGameCompleted(TelemetryCompletionType p_completionType) {
        GameCompletedEvent.GameCompletedEventBuilder builder = new GameCompletedEvent.GameCompletedEventBuilder();
        builder.CompletionType = p_completionType;
        builder.GameRaceCount = Instance.GetTotalRaceCount();
        builder.GameTotalCoins = Instance.GetTotalTokens();
        builder.GameTotalTime = Instance.GetTotalRacedTime();
        Branevia.HorizonChase.Services.TelemetryService.SubmitEvent(builder.Build());
    }

    public static void DispatchFirstRaceCompleted(RaceResultsData p_resultData) {
        FirstRaceCompletedEvent.FirstRaceCompletedEventBuilder builder = new FirstRaceCompletedEvent.FirstRaceCompletedEventBuilder();
        builder.CarId = Instance.CurrentCarId;
        builder.RaceId = Instance.CurrentRaceId;
        builder.GameRaceCount = Instance.GetTotalRaceCount();
        builder.GameTotalCoins = Instance.GetTotalTokens();
        builder.PlayerPosition = p_resultData.PlayerPosition;
        builder.RaceCoinsRatio = p_resultData.CollectedCoinsRatio;
        builder.RaceRemainingFuel = p_resultData.RemainingFuelRatio;
        builder.RaceTime = p_resultData.RaceTime;
        builder.RaceTimesPlayed = p_resultData.RaceTimesPlayed;
        builder.RaceUpgradesUsed = p_resultData.UpgradesUsed;
        Branevia.HorizonChase.Services.TelemetryService.SubmitEvent(builder.Build());

        // Setting this flag sends later calls to DispatchRaceCompleted down the RaceCompleted
        // branch.
        UserProfilePersistence.Instance.SetHasFinishedFirstRace(true);
    }

    public static void DispatchRaceCompleted(RaceResultsData p_resultData) {

        // These platform events go out for every finished race, before either telemetry event.
        SocialManager.Instance.ReportEvent(EventsDataHolder.GetFinishedRaceEventID(Instance.CurrentRaceId));
        SocialManager.Instance.ReportEvent(EventsDataHolder.GetFinishedRaceInPositionEventID(p_resultData.PlayerPosition));

        // Each call submits one telemetry event: the first-race variant until HasFinishedFirstRace
        // is set, the regular one after.
        if (!UserProfilePersistence.Instance.UserProfile.HasFinishedFirstRace) {
            DispatchFirstRaceCompleted(p_resultData);
        } else {
            RaceCompletedEvent.RaceCompletedEventBuilder builder = new RaceCompletedEvent.RaceCompletedEventBuilder();
            builder.CarId = Instance.CurrentCarId;
            builder.RaceId = Instance.CurrentRaceId;
            builder.GameRaceCount = Instance.GetTotalRaceCount();
            builder.GameTotalCoins = Instance.GetTotalTokens();
            builder.PlayerPosition = p_resultData.PlayerPosition;
            builder.RaceCoinsRatio = p_resultData.CollectedCoinsRatio;
            builder.RaceRemainingFuel = p_resultData.RemainingFuelRatio;
            builder.RaceTime = p_resultData.RaceTime;
            builder.RaceTimesPlayed = p_resultData.RaceTimesPlayed;
            builder.RaceUpgradesUsed = p_resultData.UpgradesUsed;
            Branevia.HorizonChase.Services.TelemetryService.SubmitEvent(builder.Build());
        }
    }

    /// <summary>
    /// Per-race counts come from the caller; car, race and profile totals come from the shared
    /// state.
    /// </summary>
    public static void DispatchRaceFailed(int p_raceTimesPlayed, int p_upgradesUsed, bool p_raceForfeit) {
        RaceFailedEvent.RaceFailedEventBuilder builder = new RaceFailedEvent.RaceFailedEventBuilder();
        builder.CarId = Instance.CurrentCarId;
        builder.RaceId = Instance.CurrentRaceId;
        builder.GameRaceCount = Instance.GetTotalRaceCount();
        builder.GameTotalCoins = Instance.GetTotalTokens();
        builder.RaceTimesPlayed = p_raceTimesPlayed;
        builder.RaceUpgradesUsed = p_upgradesUsed;
        builder.RaceForfeit = p_raceForfeit;
        Branevia.HorizonChase.Services.TelemetryService.SubmitEvent(builder.Build());
    }
}
