/*
 * Keeps a device copy and a Google Play copy of the UserProfile in step. Loading reads the local
 * copy, then the remote one, and picks or merges a result. It pushes that result to the remote
 * with its sync mark set, then writes the remote result back locally when their sync marks differ.
 * Saving raises the revision, writes locally, reads the remote, merges, saves the merge locally
 * and then remotely, and reconciles the same way. Each flow chains callbacks through its own
 * ProfileCache, and its subscribers are fired once and dropped when it ends.
 */
using System;

public class UserProfilePersistenceManager
{
    private event Action<UserProfile> m_onProfileLoaded;
    private event Action<UserProfile> m_onProfileSaved;

    /// <summary>
    /// Scratch state for one flow: LocalProfile and RemoteProfile hold the two sides, and
    /// WorkingProfile holds the profile chosen for the remote write. The struct is held in fields,
    /// so Clear resets it in place.
    /// </summary>
    private struct ProfileCache
    {
        public UserProfile LocalProfile;
        public UserProfile RemoteProfile;
        public UserProfile WorkingProfile;

        public void Clear()
        {
            LocalProfile = null;
            RemoteProfile = null;
            WorkingProfile = null;
        }
    }
    
    private enum ConflictStatus
    {
        LocalAhead,
        RemoteAhead,
        Conflicted
    }

    /// <summary>
    /// Both are set in the constructor; when m_remoteProvider is null, the flows finish with the
    /// local result alone.
    /// </summary>
    private IUserProfilePersistenceProvider m_localProvider;
    private IUserProfilePersistenceProvider m_remoteProvider;

    private ProfileCache m_loadCache;
    private ProfileCache m_saveCache;

    public UserProfilePersistenceManager()
    {
        m_localProvider = new PlayerPrefsPersistenceProvider();
        m_remoteProvider = new GooglePlayPersistenceProvider();
    }
    
    /// <summary>
    /// Loads the profile stored locally somewhere, for quick access
    /// </summary>
    public UserProfile LoadLocalProfile()
    {
        // Reads PlayerPrefs, so it returns at once and never returns null.
        return m_localProvider.LoadSynchronous();
    }

    /// <summary>
    /// Starts loading the profile
    /// </summary>
    public void LoadProfile(Action<UserProfile> p_profileLoadedCallback)
    {
        m_onProfileLoaded += p_profileLoadedCallback;
        m_localProvider.Load(LPOnLocalProfileLoaded);
    }

    public void SaveProfile(UserProfile p_profile, Action<UserProfile> p_profileStoredCallback)
    {
        m_onProfileSaved += p_profileStoredCallback;
        // The revision is raised on a new object, so the caller's profile keeps its own number.
        m_localProvider.Save(IncreaseRevisionNumber(p_profile), SPOnLocalProfileSaved);
    }
    
    public void ResetData()
    {
        m_localProvider.ResetData();
        // The reset default is read back and pushed to the remote with no callback, so the remote
        // result is not reported.
        m_localProvider.Load(delegate(UserProfile profile)
        {
            if (m_remoteProvider != null)
            {
                m_remoteProvider.Save(profile, null);
            }
        });
    }

    private void DispatchProfileSaved(UserProfile p_profile)
    {
        // Subscribers run before the event and the cache are cleared.
        m_onProfileSaved.SafeCall(p_profile);
        m_onProfileSaved = null;

        m_saveCache.Clear();
    }

    private void SPOnLocalProfileSaved(UserProfile p_savedLocalProfile)
    {
        if (p_savedLocalProfile == null)
        {
            DispatchProfileSaved(null);
            return;
        }

        if (m_remoteProvider == null)
        {
            DispatchProfileSaved(p_savedLocalProfile);
            return;
        }

        // The saved local copy is kept for the remote steps that follow.
        m_saveCache.LocalProfile = p_savedLocalProfile;
        m_remoteProvider.Load(SPOnRemoteProfileLoaded);
    }

    private void SPOnRemoteProfileLoaded(UserProfile p_remoteProfile)
    {
        if (p_remoteProfile != null)
        {
            ConflictStatus conflictStatus = GetConflictStatus(m_saveCache.LocalProfile, p_remoteProfile);

            switch (conflictStatus)
            {
                case ConflictStatus.LocalAhead:
                    m_remoteProvider.Save(MatchLastSyncValue(m_saveCache.LocalProfile), SPOnRemoteProfileSaved);
                    break;
                case ConflictStatus.Conflicted:
                    // Merge takes the local copy first and the remote copy second.
                    UserProfile mergedProfile = UserProfile.Merge(m_saveCache.LocalProfile, p_remoteProfile);
                    
                    m_localProvider.Save(mergedProfile, delegate(UserProfile savedLocalProfile)
                        {
                            if (savedLocalProfile != null)
                            {
                                m_remoteProvider.Save(MatchLastSyncValue(savedLocalProfile), SPOnRemoteProfileSaved);
                            }
                            else
                            {
                                // If the local write of the merge fails, the merge is still sent
                                // to the remote.
                                m_remoteProvider.Save(MatchLastSyncValue(mergedProfile), SPOnRemoteProfileSaved);
                            }
                        });
                    break;
                default:
                    DispatchProfileSaved(m_saveCache.LocalProfile);
                    break;
            }
        }
        else
        {
            // No remote profile, because the user is signed out, the provider is busy or the load
            // failed, ends the save with the local copy only.
            DispatchProfileSaved(m_saveCache.LocalProfile);
        }
    }

    private void SPOnRemoteProfileSaved(UserProfile p_remoteProfile)
    {
        if (m_saveCache.LocalProfile != null)
        {
            if (p_remoteProfile != null)
            {
                // The profile the remote returned replaces the local copy only when their
                // LastSyncRevisionNumber values differ.
                UpdateLocalProfile(m_saveCache.LocalProfile, p_remoteProfile, DispatchProfileSaved);
            }
            else
            {
                DispatchProfileSaved(m_saveCache.LocalProfile);
            }
        }
        else
        {
            DispatchProfileSaved(p_remoteProfile);
        }
    }

    private void DispatchProfileLoaded(UserProfile p_profile)
    {
        m_onProfileLoaded.SafeCall(p_profile);
        m_onProfileLoaded = null;
        
        m_loadCache.Clear();
    }

    private void LPOnLocalProfileLoaded(UserProfile p_localProfile)
    {
        if (p_localProfile == null)
        {
            // A missing local profile becomes a default one, so the later steps have something to
            // compare.
            p_localProfile = new UserProfile();
        }

        m_loadCache.LocalProfile = p_localProfile;

        if (m_remoteProvider == null)
        {
            DispatchProfileLoaded(m_loadCache.LocalProfile);
        }
        else
        {
            m_remoteProvider.Load(LPOnRemoteProfileLoaded);
        }
    }

    private void LPOnRemoteProfileLoaded(UserProfile p_remoteProfile)
    {
        UserProfile selectedProfile = null;
        bool shouldUpdateRemote = false;
        
        // A null remote keeps the local copy and tries to push it to the remote.
        if (p_remoteProfile == null)
        {
            selectedProfile = m_loadCache.LocalProfile;
            shouldUpdateRemote = true;
        }
        else
        {
            ConflictStatus conflictStatus = GetConflictStatus(m_loadCache.LocalProfile, p_remoteProfile);

            switch (conflictStatus)
            {
                case ConflictStatus.LocalAhead:
                    selectedProfile = m_loadCache.LocalProfile;
                    shouldUpdateRemote = true;
                    break;
                case ConflictStatus.RemoteAhead:
                    selectedProfile = p_remoteProfile;
                    break;
                case ConflictStatus.Conflicted:
                    selectedProfile = UserProfile.Merge(m_loadCache.LocalProfile, p_remoteProfile);
                    shouldUpdateRemote = true;
                    break;
            }
        }

        if (shouldUpdateRemote)
        {
            m_loadCache.WorkingProfile = selectedProfile;
            // The remote write carries LastSyncRevisionNumber equal to RevisionNumber, marking
            // this revision as synced.
            m_remoteProvider.Save(MatchLastSyncValue(selectedProfile), LPOnRemoteProfileUpdated);
        }
        else
        {
            DispatchProfileLoaded(selectedProfile);
        }
    }

    private void LPOnRemoteProfileUpdated(UserProfile p_remoteProfile)
    {
        if (p_remoteProfile != null)
        {
            if (m_loadCache.LocalProfile != null)
            {
                UpdateLocalProfile(m_loadCache.LocalProfile, p_remoteProfile, DispatchProfileLoaded);
            }
            else
            {
                m_localProvider.Load(LPOnLocalProfileLoadedForUpdate);
                m_loadCache.RemoteProfile = p_remoteProfile;
            }
        }
        else
        {
            // A failed remote write still reports the chosen profile to the load subscribers.
            DispatchProfileLoaded(m_loadCache.WorkingProfile);
        }
    }

    private void LPOnLocalProfileLoadedForUpdate(UserProfile p_localProfile)
    {
        if (m_loadCache.RemoteProfile != null)
        {
            UpdateLocalProfile(p_localProfile, m_loadCache.RemoteProfile, DispatchProfileLoaded);
        }
        else
        {
            DispatchProfileLoaded(p_localProfile);
        }
    }

    private void UpdateLocalProfile(UserProfile p_localProfile, UserProfile p_remoteProfile, Action<UserProfile> p_callback)
    {
        // Example: local LastSync 4 against remote 9 stores the remote copy locally, and the
        // callback gets the stored result; equal values return the local copy untouched.
        if (p_localProfile.LastSyncRevisionNumber != p_remoteProfile.LastSyncRevisionNumber)
        {
            m_localProvider.Save(p_remoteProfile, p_callback);
        }
        else
        {
            p_callback.SafeCall(p_localProfile);
        }
    }

    /// <summary>
    /// Ignores both profiles and returns Conflicted, so both the load and save flows merge every
    /// time.
    /// </summary>
    private ConflictStatus GetConflictStatus(UserProfile p_localProfile, UserProfile p_remoteProfile)
    {
        return ConflictStatus.Conflicted;
    }

    private UserProfile IncreaseRevisionNumber(UserProfile p_profile)
    {
        // Example: RevisionNumber 7 gives a new profile with 8.
        UserProfile profile = new UserProfile(p_profile);
        profile.RevisionNumber++;
        return profile;
    }

    private UserProfile MatchLastSyncValue(UserProfile p_profile)
    {
        UserProfile profile = new UserProfile(p_profile);
        // Example: RevisionNumber 8 with LastSync 5 gives a copy with both set to 8.
        profile.LastSyncRevisionNumber = profile.RevisionNumber;
        return profile;
    }
}
