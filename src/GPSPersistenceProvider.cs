/*
 * Stores a UserProfile as a single Google Play Games saved game. Load checks that the local user
 * is signed in. It then opens the save straight from the network with manual conflict resolution,
 * caches the opened metadata and reads its bytes, and reports the deserialized profile or null to
 * the stored callback. Conflicts are settled inside the open, and the profile from the losing copy
 * is held for the next Save. Save commits to whatever metadata the last successful Load or Save
 * cached, so a Load has to succeed first.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using ISavedGameClient = GooglePlayGames.BasicApi.SavedGame.ISavedGameClient;
using SavedGameMetadataUpdate = GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate;
using SavedGameRequestStatus = GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus;

public class GPSPersistenceProvider : IUserProfilePersistenceProvider
{
    /// <summary>
    /// The other Google Play provider in this program uses this same saved-game name.
    /// </summary>
    private const string SAVE_FILENAME = "horizon_cloud_save";

    /// <summary>
    /// Handle of the opened save. A successful open or commit sets it, ResetData clears it, and
    /// Save needs it.
    /// </summary>
    private ISavedGameMetadata m_cachedMetadata;
    /// <summary>
    /// Profile built from unmerged conflict copies. It is folded together across conflicts until a
    /// successful commit writes it into the saved data.
    /// </summary>
    private UserProfile m_profileToMerge;

    /// <summary>
    /// Holds the callback of the latest Load. Each Load overwrites it, and every outcome of that
    /// load reports through it.
    /// </summary>
    private Action<UserProfile> m_profileLoadedCallback;

    /// <summary>
    /// Checks Unity's Social local user, not the Play Games platform. A false result also logs an
    /// error.
    /// </summary>
    public bool CheckUserLoggedIn()
    {
        if (!Social.localUser.authenticated)
        {
            Debug.LogError("[GPSPersistenceProvider] Unauthenticated");

            return false;
        }

        return true;
    }

    public void Load(Action<UserProfile> p_profileLoadedCallback)
    {
        // When the user is signed out, the callback gets null at once and no request is made.
        if (!CheckUserLoggedIn())
        {
            p_profileLoadedCallback.SafeCall(null);
            return;
        }

        m_profileLoadedCallback = p_profileLoadedCallback;

        // ReadNetworkOnly skips the device cache. True prefetches both copies' data, so
        // OnLoadSaveConflicted receives their bytes; it can run, possibly more than once, before
        // OnLoadSaveFinished.
        PlayGamesPlatform.Instance.SavedGame.OpenWithManualConflictResolution(
            SAVE_FILENAME,
            DataSource.ReadNetworkOnly,
            true,
            OnLoadSaveConflicted,
            OnLoadSaveFinished);
    }

    private void OnLoadSaveFinished(SavedGameRequestStatus p_requestStatus, ISavedGameMetadata p_metadata)
    {
        // Only a successful open caches metadata. A failed open leaves any earlier metadata in
        // place and answers null.
        if (p_requestStatus == SavedGameRequestStatus.Success)
        {
            m_cachedMetadata = p_metadata;

            Debug.Log("[GPSPersistenceProvider] Successfully opened save file (" + m_cachedMetadata + "). Loading its contents.");

            ReadSaveBinary();
        }
        else
        {
            Debug.LogError("[GPSPersistenceProvider] Opening save file (" + m_cachedMetadata + ") failed with error: " + p_requestStatus);

            m_profileLoadedCallback.SafeCall(null);
        }
    }

    private void ReadSaveBinary()
    {
        // Reading is a second asynchronous call; this callback runs later with the bytes of the
        // cached save.
        PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(m_cachedMetadata, (SavedGameRequestStatus p_status, byte[] p_binaryData) =>
        {
            if (p_status == SavedGameRequestStatus.Success)
            {
                // Null bytes, a payload that does not deserialize and a failed read all give the
                // caller null, so null means either no save or an error.
                if (p_binaryData == null)
                {
                    Debug.LogWarning("[GPSPersistenceProvider] Read save file, but it was empty.");
                    m_profileLoadedCallback.SafeCall(null);
                    return;
                }

                UserProfile profile = UserProfile.Deserialize(p_binaryData);

                if (profile == null)
                {
                    Debug.LogWarning("[GPSPersistenceProvider] Save data is null! Creating a new save...");
                    m_profileLoadedCallback.SafeCall(null);
                    return;
                }

                Debug.LogFormat("[GPSPersistenceProvider] Game data successfully loaded: {0}", profile.GetDebugString());

                m_profileLoadedCallback.SafeCall(profile);
            }
            else
            {
                Debug.LogError("[GPSPersistenceProvider] Failed to read save file, error: " + p_status);
                m_profileLoadedCallback.SafeCall(null);
            }
        });
    }

    /// <summary>
    /// Prefers whichever copy deserializes; when both do, the original is chosen and the unmerged
    /// one is kept for merging on the next successful Save.
    /// </summary>
    private void OnLoadSaveConflicted(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData)
    {
        Debug.LogWarning("[GPSPersistenceProvider] Loaded save file with conflics, resolving...");

        // Each copy is deserialized here only to decide which one to keep; the chosen copy is read
        // again after the open finishes.
        UserProfile originalProfile = UserProfile.Deserialize(originalData);
        UserProfile unmergedProfile = UserProfile.Deserialize(unmergedData);

        // Cases: only unmerged readable gives unmerged; only original readable gives original;
        // neither readable gives original plus an error; both readable gives original, and the
        // unmerged profile is kept for merging.
        if (originalProfile == null && unmergedProfile != null)
        {
            resolver.ChooseMetadata(unmerged);
            Debug.Log("[GPSPersistenceProvider] Choosing unmerged (" + unmerged + "), original was null, retrying load...");
        }
        else if (originalProfile != null && unmergedProfile == null)
        {
            resolver.ChooseMetadata(original);
            Debug.Log("[GPSPersistenceProvider] Choosing original (" + original + "), unmerged was null, retrying load...");
        }
        else if (originalProfile == null && unmergedProfile == null)
        {
            Debug.LogError("[GPSPersistenceProvider] Something happened... both saves are null! Trying to set resolver to original...");
            resolver.ChooseMetadata(original);
        }
        else
        {
            // Repeated conflicts fold into one pending profile: after copies A and then B
            // conflict, m_profileToMerge is Merge(A, B).
            m_profileToMerge = m_profileToMerge == null?
                unmergedProfile : 
                UserProfile.Merge(m_profileToMerge, unmergedProfile);
            
            Debug.LogFormat("[GPSPersistenceProvider] Selecting ({0}) profile and caching ({1}) profile to be merged later.",
                original,
                m_profileToMerge.GetDebugString());
            
            resolver.ChooseMetadata(original);
        }
    }

    /// <summary>
    /// Saved games are only reached asynchronously, so this always returns null.
    /// </summary>
    public UserProfile LoadSynchronous()
    {
        Debug.Log("[GPSPersistenceProvider] LoadSynchronous not supported.");
        return null;
    }

    /// <summary>
    /// Deletes whatever metadata the last load or save cached, and any copy pending a merge;
    /// afterwards Save refuses to run until another Load succeeds.
    /// </summary>
    public void ResetData()
    {
        Debug.LogFormat("[GPSPersistenceProvider] Deleting {0} save;", m_cachedMetadata);
        
        // The delete is not awaited; the fields are cleared right after the request.
        PlayGamesPlatform.Instance.SavedGame.Delete(m_cachedMetadata);
        m_cachedMetadata = null;
        m_profileToMerge = null;
    }

    public void Save(UserProfile p_profile, Action<UserProfile> p_profileStoredCallback)
    {
        if (!CheckUserLoggedIn())
        {
            p_profileStoredCallback.SafeCall(null);
            return;
        }

        // Without metadata from an earlier open there is nothing to commit to, so the callback
        // gets null.
        if (m_cachedMetadata == null)
        {
            Debug.LogWarning("Cached Metadata was null when trying to save.");
            p_profileStoredCallback.SafeCall(null);
            return;
        }

        UserProfile profileToSave = p_profile;
        // The merge result replaces the caller's profile; m_profileToMerge is cleared once it is
        // committed, so later saves don't merge it again.
        if (m_profileToMerge != null)
        {
            profileToSave = UserProfile.Merge(p_profile, m_profileToMerge);
        }

        // Reached when no profile results, for example when the caller passed null and nothing was
        // pending, so an empty profile is written.
        if (profileToSave == null)
        {
            Debug.LogWarning("[GPSPersistenceProvider] profileToSave was null. Creating a new one.");
            profileToSave = new UserProfile();
        }
        
        byte[] serializedProfile = UserProfile.Serialize(profileToSave);
        // Played time comes from TotalRaceTime in seconds: 3600 becomes one hour.
        TimeSpan totalPlayTime = TimeSpan.FromSeconds(profileToSave.TotalRaceTime);
        string stats = string.Format("[GPSPersistenceProvider] Saved game with {0} total tokens. Last unlocked cup: {1}", profileToSave.NumberOfTokens, profileToSave.LastUnlockedCup);

        // Description and played time are metadata shown with the save; the profile bytes travel
        // separately in CommitUpdate.
        SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder()
            .WithUpdatedDescription(stats)
            .WithUpdatedPlayedTime(totalPlayTime)
            .Build();

        Debug.LogFormat("[GPSPersistenceProvider] Saving {0} ({1})", m_cachedMetadata, stats);

        // On failure m_profileToMerge stays set, so the next Save merges it again.
        PlayGamesPlatform.Instance.SavedGame.CommitUpdate(m_cachedMetadata, update, serializedProfile,(SavedGameRequestStatus status, ISavedGameMetadata updated) =>
        {
            if (status == SavedGameRequestStatus.Success)
            {
                m_cachedMetadata = updated; // Keep a local cache of the latest saved game metadata
                m_profileToMerge = null;
                Debug.LogFormat("[GPSPersistenceProvider] Game successfully saved. {0}", m_cachedMetadata);
                // The callback receives the profile as written, including any merged data, which
                // may not be the caller's instance.
                p_profileStoredCallback.SafeCall(profileToSave);
            }
            else
            {
                Debug.LogErrorFormat("[GPSPersistenceProvider] Cannot save profile, error: {0}", status);
                p_profileStoredCallback.SafeCall(null);
            }
        });
    }
}
