using Branevia.DoctorAudio;
using UnityEngine;

/// <summary>
/// The game's mix: music and sound effects switched on or off from the options, and the snapshot
/// the mix is in (the race, or the results after it). Off mutes the sounds named for it.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private const string c_musicSounds = "music_";
    private const string c_effectSounds = "sfx_";

    public static AudioManager Instance { get; private set; }

    public static bool MusicOn { get; private set; } = true;
    public static bool SFXOn { get; private set; } = true;

    public string Snapshot { get; private set; } = "race";

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }
        Instance = this;

        // The stored choices hold from the scene's start, before the options are opened.
        SetMusic(UserProfilePersistence.Instance.UserProfile.MusicOn);
        SetSFX(UserProfilePersistence.Instance.UserProfile.SFXOn);
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public static void SetMusic(bool p_on)
    {
        MusicOn = p_on;
        DoctorAudio.SetMute(c_musicSounds, !p_on);
        Debug.Log("[AudioManager] Music " + (p_on ? "on" : "off"));
    }

    public static void SetSFX(bool p_on)
    {
        SFXOn = p_on;
        DoctorAudio.SetMute(c_effectSounds, !p_on);
        Debug.Log("[AudioManager] SFX " + (p_on ? "on" : "off"));
    }

    public void SetResultsSnapshot()
    {
        Snapshot = "results";
        Debug.Log("[AudioManager] Snapshot " + Snapshot);
    }
}
