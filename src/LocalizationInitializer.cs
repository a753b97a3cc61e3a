using UnityEngine;

public class LocalizationInitializer : MonoBehaviour 
{
	/// <summary>
	/// Init must run before SelectLanguage, and this happens in Awake so later Start methods see
	/// the chosen language.
	/// </summary>
	void Awake()
	{
		TextLocalization.Init();
		
		// select the language from the user profile
		if (UserProfilePersistence.Instance.UserProfile != null)
		{
			TextLocalization.SelectLanguage(UserProfilePersistence.Instance.UserProfile.SelectedLanguage);
		}
	}
}
