using System;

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
	/// The current profile; until the first load it is the device copy.
	/// </summary>
	public UserProfile UserProfile { get; private set; }

	private UserProfilePersistence()
	{
		m_manager = new UserProfilePersistenceManager();
		UserProfile = m_manager.LoadLocalProfile();
	}

	/// <summary>
	/// Loads the profile from the device and the cloud copy; the result becomes the current profile.
	/// </summary>
	public void Load(Action<UserProfile> p_profileLoadedCallback = null)
	{
		m_manager.LoadProfile((UserProfile p_profile) =>
		{
			if (p_profile != null)
			{
				UserProfile = p_profile;
				m_dirty = false;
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

	public void SetShouldDoSocialLogin(bool p_value)
	{
		UserProfile.ShouldDoSocialLogin = p_value;
		m_dirty = true;
	}

	public void IncreaseNumberOfTokens(int p_amount)
	{
		UserProfile.NumberOfTokens += p_amount;
		m_dirty = true;
	}
}
