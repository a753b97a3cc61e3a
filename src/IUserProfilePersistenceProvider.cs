/*
 * Load and Save report the profile through callbacks, while LoadSynchronous returns it directly.
 */
using UnityEngine;
using System;

public interface IUserProfilePersistenceProvider
{
	void Load( Action<UserProfile> p_profileLoadedCallback );
	void Save( UserProfile p_profile, Action<UserProfile> p_profileStoredCallback );
	void ResetData();

	UserProfile LoadSynchronous();
}
