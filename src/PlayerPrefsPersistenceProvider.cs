/*
 * Keeps the UserProfile as one JSON string in Unity PlayerPrefs. Everything runs synchronously:
 * Load and Save call their callback before returning. LoadSynchronous builds a default profile
 * whenever the key is missing, empty or unreadable, so it never returns null.
 */
using System;
using UnityEngine;
using LitJson;

public class PlayerPrefsPersistenceProvider : IUserProfilePersistenceProvider
{
    private const string USER_PROFILE_KEY = "user_profile";
    
    public void Load(Action<UserProfile> p_profileLoadedCallback)
    {
        p_profileLoadedCallback.SafeCall(LoadSynchronous());
    }

    public void Save(UserProfile p_profile, Action<UserProfile> p_profileStoredCallback)
    {
        // A null profile or empty JSON writes nothing and reports null.
        if (p_profile == null)
        {
            p_profileStoredCallback.SafeCall(null);
            return;
        }

        string serializedData = JsonMapper.ToJson(p_profile);
        
        if (string.IsNullOrEmpty(serializedData))
        {
            p_profileStoredCallback.SafeCall(null);
            return;
        }

        PlayerPrefs.SetString(USER_PROFILE_KEY, serializedData);
        // Flushes PlayerPrefs to disk at once instead of waiting for the app to quit.
        PlayerPrefs.Save();
        
        p_profileStoredCallback.SafeCall(p_profile);
    }

    public void ResetData()
    {
        // The reset writes a new default profile over the stored one instead of deleting the key.
        UserProfile nextDummyProfile = new UserProfile();
        
        // Preserve revision number
        UserProfile currentProfile = LoadSynchronous();
        if (currentProfile != null)
        {
            nextDummyProfile.RevisionNumber = currentProfile.RevisionNumber++;
            nextDummyProfile.LastSyncRevisionNumber = currentProfile.LastSyncRevisionNumber;
        }

        // No callback is passed, so the outcome of the write is not reported.
        Save(nextDummyProfile, null);
    }

    public UserProfile LoadSynchronous()
    {
        UserProfile profile = null;

        if (!PlayerPrefs.HasKey(USER_PROFILE_KEY))
        {
            profile = new UserProfile();
        }
        else
        {
            string serializedData = PlayerPrefs.GetString(USER_PROFILE_KEY);
            
            if (string.IsNullOrEmpty(serializedData))
            {
                profile = new UserProfile();
            }
            else
            {
                try
                {
                    profile = JsonMapper.ToObject<UserProfile>(serializedData);
                }
                catch (JsonException)
                {
                    // Unreadable data is replaced by a new default profile below.
                }
                
                if (profile == null)
                {
                    profile = new UserProfile();
                }
            }
        }

        return profile;
    }
}
