/*
 * Stores a UserProfile as a Google Play Games saved game through a small state machine. Load, Save
 * and ResetData each set m_currentState and open the same saved game, and OnSavedGameOpened
 * branches on that state to read, commit or delete. Only one operation runs at a time; load and
 * save calls made while busy or signed out get null. Conflicts found during an open are resolved
 * in OnConflictDetected with their extra data cached, and a load that finds such data saves the
 * merged result before reporting it. Subscribers are held in events and released by the Dispatch
 * methods, which also return the state to Idle.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

public class GooglePlayPersistenceProvider : IUserProfilePersistenceProvider
{
    /// <summary>
    /// Tells OnSavedGameOpened what the shared open was started for.
    /// </summary>
    private enum ActivityState
    {
        Idle,
        Saving,
        Loading,
        Deleting
    }

    /// <summary>
    /// Callbacks of the running load and save; each Dispatch method fires and clears its own event.
    /// </summary>
    private event Action<UserProfile> m_onProfileLoaded;
    private event Action<UserProfile> m_onProfileStored;

    private const string SAVE_FILENAME = "horizon_cloud_save";

    private ActivityState m_currentState;
    private ISavedGameMetadata m_cachedSavedGame;

    /// <summary>
    /// Data from unmerged conflict copies of the current open. It is cleared before each open and
    /// by either dispatch.
    /// </summary>
    private UserProfile m_profileToMerge;
    /// <summary>
    /// The profile handed to Save. It is replaced by the merged profile when conflicts left data to
    /// merge.
    /// </summary>
    private UserProfile m_profileToSave;

    public void Load(Action<UserProfile> p_profileLoadedCallback)
    {
        m_onProfileLoaded += p_profileLoadedCallback;

        // The callback is already subscribed, so dispatching null answers it together with any
        // other pending load subscriber.
        if (!SocialManager.Instance.IsAuthenticated)
        {
            DispatchProfileLoaded(null);
            return;
        }

        // A call made while another operation is running is answered at once with null rather than
        // queued, so callers must treat null as "not stored"; the running operation goes on.
        if (m_currentState != ActivityState.Idle)
        {
            m_onProfileLoaded -= p_profileLoadedCallback;
            p_profileLoadedCallback.SafeCall(null);
            return;
        }

        m_currentState = ActivityState.Loading;
        OpenSavedGame(SAVE_FILENAME);
    }

    public void Save(UserProfile p_profile, Action<UserProfile> p_profileStoredCallback)
    {
        m_onProfileStored += p_profileStoredCallback;

        if (!SocialManager.Instance.IsAuthenticated)
        {
            DispatchProfileSaved(null);
            return;
        }

        if (m_currentState != ActivityState.Idle)
        {
            m_onProfileStored -= p_profileStoredCallback;
            p_profileStoredCallback.SafeCall(null);
            return;
        }

        // A null profile is answered with null before the state changes, so nothing is opened.
        if (p_profile == null)
        {
            DispatchProfileSaved(null);
            return;
        }

        m_currentState = ActivityState.Saving;
        m_profileToSave = p_profile;
        OpenSavedGame(SAVE_FILENAME);
    }

    /// <summary>
    /// There is no callback: the request is dropped silently when signed out or busy, and the
    /// delete itself is not reported.
    /// </summary>
    public void ResetData()
    {
        if (!SocialManager.Instance.IsAuthenticated)
        {
            return;
        }

        if (m_currentState != ActivityState.Idle)
        {
            return;
        }

        m_currentState = ActivityState.Deleting;
        OpenSavedGame(SAVE_FILENAME);
    }

    public UserProfile LoadSynchronous()
    {
        return null;
    }

    /// <summary>
    /// Opens the platform picker showing up to five saves, with creating and deleting turned off;
    /// the pick goes to OnSavedGameSelected.
    /// </summary>
    private void ShowSelectUI()
    {
        uint maxNumToDisplay = 5;
        bool allowCreateNew = false;
        bool allowDelete = false;

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ShowSelectSavedGameUI("Select saved game",
            maxNumToDisplay,
            allowCreateNew,
            allowDelete,
            OnSavedGameSelected);
    }

    private void OnSavedGameSelected(SelectUIStatus p_status, ISavedGameMetadata p_game)
    {
        if (p_status == SelectUIStatus.SavedGameSelected)
        {
            // A picked save without a name falls back to the fixed save name.
            string filename = p_game.Filename;
            if (string.IsNullOrEmpty(filename))
            {
                filename = SAVE_FILENAME;
            }
            OpenSavedGame(filename);
        }
        else
        {
            // Any other UI result, such as the player backing out, ends as a null load.
            DispatchProfileLoaded(null);
        }
    }

    private void OpenSavedGame(string p_filename)
    {
        // An empty name lets the player pick a save instead of opening one directly.
        if (string.IsNullOrEmpty(p_filename))
        {
            ShowSelectUI();
            return;
        }

        // Merge data belongs to one open, so leftovers from an earlier open are dropped here.
        m_profileToMerge = null;
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // ReadCacheOrNetwork may serve the device copy. True prefetches both copies' data, so
        // OnConflictDetected receives their bytes before OnSavedGameOpened runs.
        savedGameClient.OpenWithManualConflictResolution(p_filename, DataSource.ReadCacheOrNetwork, true, OnConflictDetected, OnSavedGameOpened);
    }

    /// <summary>
    /// May run several times for one open; each unmerged copy is folded into m_profileToMerge and
    /// the original is kept, unless only the unmerged copy has data, so the open retries until no
    /// conflict remains.
    /// </summary>
    private void OnConflictDetected(IConflictResolver p_resolver, ISavedGameMetadata p_original, byte[] p_originalData,
        ISavedGameMetadata p_unmerged, byte[] p_unmergedData)
    {
        bool originalHasData = p_originalData != null && p_originalData.Length > 0;
        bool unmergedHasData = p_unmergedData != null && p_unmergedData.Length > 0;
        // Merging happens only when both copies have data; otherwise the copy with data is kept and
        // nothing is cached for merging.
        if (originalHasData && unmergedHasData)
        {
            UserProfile unmergedProfile = UserProfile.Deserialize(p_unmergedData);
            m_profileToMerge = m_profileToMerge == null ?
                unmergedProfile :
                UserProfile.Merge(m_profileToMerge, unmergedProfile);
        }
        // Examples: original empty and unmerged with bytes gives unmerged; both with bytes gives
        // original, with unmerged folded in; neither with bytes gives original.
        p_resolver.ChooseMetadata(!originalHasData && unmergedHasData ? p_unmerged : p_original);
    }

    private void OnSavedGameOpened(SavedGameRequestStatus p_status, ISavedGameMetadata p_game)
    {
        if (p_status == SavedGameRequestStatus.Success)
        {
            if (m_currentState == ActivityState.Loading)
            {
                // Reading is asynchronous; the load finishes in OnSavedGameDataRead.
                PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(p_game, OnSavedGameDataRead);
            }
            else if (m_currentState == ActivityState.Saving)
            {
                if (m_profileToSave != null)
                {
                    if (m_profileToMerge != null)
                    {
                        // The profile passed to Save comes first and the cached conflict data
                        // second; the merged result is what gets written and reported.
                        m_profileToSave = UserProfile.Merge(m_profileToSave, m_profileToMerge);
                    }

                    byte[] serializedSaveData = UserProfile.Serialize(m_profileToSave);
                    // Played time is TotalRaceTime in seconds, so 90 becomes one and a half
                    // minutes.
                    TimeSpan totalPlayTime = TimeSpan.FromSeconds(m_profileToSave.TotalRaceTime);
                    string savedGameDescription = string.Format(
                        "Saved game with {0} total tokens. Last unlocked cup: {1}",
                        m_profileToSave.NumberOfTokens,
                        m_profileToSave.LastUnlockedCup);

                    SaveGame(p_game, serializedSaveData, totalPlayTime, savedGameDescription);
                }
                else
                {
                    DispatchProfileSaved(null);
                }
            }
            else if (m_currentState == ActivityState.Deleting)
            {
                ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
                // The delete is not awaited; the state returns to Idle right after the request.
                savedGameClient.Delete(p_game);
                m_currentState = ActivityState.Idle;
            }
        }
        else
        {
            if (m_currentState == ActivityState.Loading)
            {
                DispatchProfileLoaded(null);
            }
            else if (m_currentState == ActivityState.Saving)
            {
                DispatchProfileSaved(null);
            }
            else
            {
                // A failed open during a delete simply returns to Idle with no report.
                m_currentState = ActivityState.Idle;
            }
        }
    }

    private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            UserProfile loadedProfile;
            // An empty save, such as a newly created file, yields a new default profile instead of
            // null.
            if (data.Length > 0)
            {
                loadedProfile = UserProfile.Deserialize(data);
            }
            else
            {
                loadedProfile = new UserProfile();
            }

            // Cached conflict data means the stored save lacks it, so the merged profile is
            // written back before any subscriber sees it.
            if (m_profileToMerge != null)
            {
                loadedProfile = UserProfile.Merge(loadedProfile, m_profileToMerge);
                // The load is over, so the state goes back to Idle for the save; it starts a second
                // open, and the load callback fires only after that save finishes.
                m_currentState = ActivityState.Idle;
                Save(loadedProfile, OnMergedProfileSaved);
            }
            else
            {
                DispatchProfileLoaded(loadedProfile);
            }
        }
        else
        {
            DispatchProfileLoaded(null);
        }
    }

    /// <summary>
    /// Bridges the inner save back to the load subscribers: a stored profile is reported as loaded,
    /// and a failed save as null.
    /// </summary>
    private void OnMergedProfileSaved(UserProfile p_profile)
    {
        if (p_profile != null)
        {
            DispatchProfileLoaded(p_profile);
        }
        else
        {
            DispatchProfileLoaded(null);
        }
    }

    private void DispatchProfileLoaded(UserProfile p_profile)
    {
        // State goes back to Idle and the load's state is cleared before callbacks run, so a
        // callback may start a new operation.
        m_currentState = ActivityState.Idle;

        // Copying the event to a local before clearing it means subscribers added during the
        // callbacks wait for the next dispatch.
        Action<UserProfile> callbacks = m_onProfileLoaded;
        // Subscribers are one-shot: the event is cleared on each dispatch.
        m_onProfileLoaded = null;
        m_profileToMerge = null;
        callbacks.SafeCall(p_profile);
    }

    private void SaveGame(ISavedGameMetadata p_game, byte[] p_saveData, TimeSpan p_totalPlaytime, string p_description)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        SavedGameMetadataUpdate updatedMetadata = new SavedGameMetadataUpdate.Builder()
            .WithUpdatedPlayedTime(p_totalPlaytime)
            .WithUpdatedDescription(p_description)
            .Build();

        // Completion arrives in OnSavedGameWritten.
        savedGameClient.CommitUpdate(p_game, updatedMetadata, p_saveData, OnSavedGameWritten);
    }

    private void OnSavedGameWritten(SavedGameRequestStatus p_status, ISavedGameMetadata p_game)
    {
        if (p_status == SavedGameRequestStatus.Success)
        {
            // Reports m_profileToSave, so the caller gets the merged profile when a merge took
            // place.
            DispatchProfileSaved(m_profileToSave);
        }
        else
        {
            DispatchProfileSaved(null);
        }
    }

    private void DispatchProfileSaved(UserProfile p_profile)
    {
        m_currentState = ActivityState.Idle;

        // Follows the same one-shot pattern as DispatchProfileLoaded.
        Action<UserProfile> callbacks = m_onProfileStored;
        m_onProfileStored = null;
        // Save state is cleared before callbacks so a new save started from a callback keeps its own
        // profile and merge set.
        m_profileToSave = null;
        m_profileToMerge = null;
        callbacks.SafeCall(p_profile);
    }
}
