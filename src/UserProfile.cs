/*
 * Holds one player's saved game state and turns it into bytes and back with BinaryFormatter. It
 * can also copy a profile, merge two profiles and print a readable dump for debugging. Deserialize
 * attaches ProfileTypesBinder, so only the profile's own types, plain values and generic
 * collections of them can be rebuilt from the bytes. Merge builds a fresh profile from a local and
 * a remote copy. Counters take the larger value, and progress flags and unlocks are combined.
 * Settings come from the local copy. Collections are unioned through MergeLists, and races go
 * through MergePlayerRaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using com.branevia.retroracers.model.item.player.city;
using com.branevia.retroracers.model.item.player.cup;
using com.branevia.retroracers.model.item.player.race;
using com.branevia.retroracers.model.item.player.upgrade;
using UnityEngine;

[Serializable]
public class UserProfile
{
	/// <summary>
	/// With None given the value 1 rather than 0, None is a real bit; GetDebugString only appends
	/// its closing separator when that bit is clear.
	/// </summary>
	[Flags]
	public enum DebugInfo
	{
		None = 1,
		RevisionSync = 2,
		History = 4,
		Races = 8
	}

	[Flags]
	public enum UnlockMode : byte
	{
		None = 1,
		MobileUnlock = 2,
		TvUnlock = 4
	}

	public int UserProfileVersion;

	public int RevisionNumber;

	public int LastSyncRevisionNumber;

	public int NumberOfTokens;

	public int TotalRaceCount;

	public float TotalRaceTime;

	/// <summary>
	/// Replaced in the constructor anyway; for a deserialized profile, BinaryFormatter does not run
	/// constructors or field initializers, so the value comes from the data.
	/// </summary>
	public ProfileTelemetryData TelemetryData = new ProfileTelemetryData();

	public TutorialSteps Tutorial;

	public List<PlayerCity> Cities;

	public List<PlayerRace> Races;

	public List<PlayerCup> Cups;

	public List<PlayerUpgrade> Upgrades;

	public List<PlayerCarModel> Cars;

	public List<string> CongratsFinished;

	public List<string> CongratsGolden = new List<string>();

	public List<string> CongratsCompleted;

	public List<string> CongratsPending;

	public string LastChosenCar = string.Empty;

	public string SelectedLanguage = "en";

	public SpeedConverterUtils.SpeedUnity FavoriteSpeedUnity;

	public EInputType InputType;

	public bool SystemLanguageSet;

	public string LastUnlockedCup;

	public string LastPlayedCup;

	public bool IsLoggedToFacebook;

	public bool FacebookAutoLogin;

	public bool ShouldDoSocialLogin = true;

	public bool ShownCreditsBeforeGameOver;

	public bool HasSeenUnlockAnimation;

	public bool HasPendingUpgrade;

	public bool HasPlayedTutorial;

	public bool HasFinishedFirstRace;

	public bool MusicOn;

	public bool SFXOn;

	public bool SpeechOn;

	public bool ClassicTuneOn;

	public bool PixelCameraOn;

	public ProfileUnlockable ClassicTuneUnlockable;

	public ProfileUnlockable FinalCarUnlockable;

	public ProfileUnlockable PixelCameraUnlockable;

	public bool UnlockedFullGame;

	/// <summary>
	/// Stored as a raw byte; Merge combines the local and remote values with bitwise OR, so a bit
	/// set on either side stays set.
	/// </summary>
	public byte UnlockedGameMode;

	/// <summary>
	/// Tv when PlatformUtils reports Android TV, Classic1 on every other platform; only read by the
	/// parameterless constructor.
	/// </summary>
	private EInputType DefaultInputType
	{
		get
		{
			EInputType result = EInputType.Classic1;
			if (PlatformUtils.IsAndroidTV)
			{
				result = EInputType.Tv;
			}
			return result;
		}
	}

	/// <summary>
	/// Starts a fresh profile with every list empty rather than null, audio on, the two optional
	/// modes off and both cup pointers on "01_california". SelectedLanguage keeps its "en"
	/// initializer because it is not set here.
	/// </summary>
	public UserProfile()
	{
		NumberOfTokens = 0;
		TelemetryData = new ProfileTelemetryData();
		Cups = new List<PlayerCup>();
		Cities = new List<PlayerCity>();
		Races = new List<PlayerRace>();
		Cars = new List<PlayerCarModel>();
		Upgrades = new List<PlayerUpgrade>();
		CongratsFinished = new List<string>();
		CongratsGolden = new List<string>();
		CongratsCompleted = new List<string>();
		CongratsPending = new List<string>();
		InputType = DefaultInputType;
		LastChosenCar = string.Empty;
		LastUnlockedCup = "01_california";
		LastPlayedCup = "01_california";
		HasSeenUnlockAnimation = false;
		FavoriteSpeedUnity = SpeedConverterUtils.SpeedUnity.MilesPerHour;
		HasPendingUpgrade = false;
		MusicOn = true;
		SFXOn = true;
		SpeechOn = true;
		ClassicTuneOn = false;
		PixelCameraOn = false;
		ClassicTuneUnlockable = new ProfileUnlockable();
		FinalCarUnlockable = new ProfileUnlockable();
		PixelCameraUnlockable = new ProfileUnlockable();
		HasPlayedTutorial = false;
		Tutorial = TutorialSteps.None;
		ShouldDoSocialLogin = true;
	}

	/// <summary>
	/// Each list is rebuilt as a new List, so adding or removing entries on the copy leaves
	/// p_other's lists alone. The three unlockables and the telemetry go through their own copy
	/// constructors.
	/// </summary>
	public UserProfile(UserProfile p_other)
	{
		UserProfileVersion = p_other.UserProfileVersion;
		RevisionNumber = p_other.RevisionNumber;
		LastSyncRevisionNumber = p_other.LastSyncRevisionNumber;
		TotalRaceCount = p_other.TotalRaceCount;
		TotalRaceTime = p_other.TotalRaceTime;
		NumberOfTokens = p_other.NumberOfTokens;
		TelemetryData = new ProfileTelemetryData(p_other.TelemetryData);
		Cups = new List<PlayerCup>(p_other.Cups);
		Cities = new List<PlayerCity>(p_other.Cities);
		Races = new List<PlayerRace>(p_other.Races);
		Cars = new List<PlayerCarModel>(p_other.Cars);
		Upgrades = new List<PlayerUpgrade>(p_other.Upgrades);
		CongratsFinished = new List<string>(p_other.CongratsFinished);
		CongratsGolden = new List<string>(p_other.CongratsGolden);
		CongratsCompleted = new List<string>(p_other.CongratsCompleted);
		CongratsPending = new List<string>(p_other.CongratsPending);
		InputType = p_other.InputType;
		SelectedLanguage = p_other.SelectedLanguage;
		SystemLanguageSet = p_other.SystemLanguageSet;
		IsLoggedToFacebook = p_other.IsLoggedToFacebook;
		FacebookAutoLogin = p_other.FacebookAutoLogin;
		ShownCreditsBeforeGameOver = p_other.ShownCreditsBeforeGameOver;
		LastChosenCar = p_other.LastChosenCar;
		LastUnlockedCup = p_other.LastUnlockedCup;
		LastPlayedCup = p_other.LastPlayedCup;
		HasSeenUnlockAnimation = p_other.HasSeenUnlockAnimation;
		FavoriteSpeedUnity = p_other.FavoriteSpeedUnity;
		HasPendingUpgrade = p_other.HasPendingUpgrade;
		MusicOn = p_other.MusicOn;
		SFXOn = p_other.SFXOn;
		SpeechOn = p_other.SpeechOn;
		ClassicTuneOn = p_other.ClassicTuneOn;
		PixelCameraOn = p_other.PixelCameraOn;
		ClassicTuneUnlockable = new ProfileUnlockable(p_other.ClassicTuneUnlockable);
		FinalCarUnlockable = new ProfileUnlockable(p_other.FinalCarUnlockable);
		PixelCameraUnlockable = new ProfileUnlockable(p_other.PixelCameraUnlockable);
		HasFinishedFirstRace = p_other.HasFinishedFirstRace;
		HasPlayedTutorial = p_other.HasPlayedTutorial;
		Tutorial = p_other.Tutorial;
		UnlockedFullGame = p_other.UnlockedFullGame;
		UnlockedGameMode = p_other.UnlockedGameMode;
		ShouldDoSocialLogin = p_other.ShouldDoSocialLogin;
	}

	public string GetDebugString()
	{
		// Asks for all three optional sections without the None bit, so the closing separator line
		// is included.
		return GetDebugString(DebugInfo.RevisionSync | DebugInfo.History | DebugInfo.Races);
	}

	private void DebugUnlockable(ProfileUnlockable unlockable, string name, System.Text.StringBuilder strBuilder)
	{
		strBuilder.AppendFormat("\n\t[{0}]\t Unlocked: {1}\t SeenUnlock: {2}", name, unlockable.Unlocked, unlockable.SeenUnlock);
	}

	/// <summary>
	/// The header and the UNLOCKABLES block are written whatever flags are passed; the flags only
	/// switch the sync, history and races sections and the trailer. For example, DebugInfo.History
	/// | DebugInfo.None gives header, history, unlockables and no trailing separator.
	/// </summary>
	public string GetDebugString(DebugInfo p_debugInfo)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.AppendFormat("USER PROFILE [Total Tokens: {0} | Rev: {1}]", NumberOfTokens, RevisionNumber);
		if ((p_debugInfo & DebugInfo.RevisionSync) != 0)
		{
			stringBuilder.Append("\n\n\tREVISION SYNC ------------------");
			stringBuilder.AppendFormat("\n\tRevisionNumber: {0} LastSyncRevisionNumber: {1}", RevisionNumber, LastSyncRevisionNumber);
		}
		if ((p_debugInfo & DebugInfo.History) != 0)
		{
			stringBuilder.Append("\n\n\tHISTORY ------------------------");
			stringBuilder.AppendFormat("\n\tTotalRaceCount: {0} TotalRaceTime: {1}", TotalRaceCount, TotalRaceTime);
			stringBuilder.AppendFormat("\n\tLastChosenCar: {0}", LastChosenCar);
			stringBuilder.AppendFormat("\n\tLastPlayedCup: {0} LastUnlockedCup: {1}", LastPlayedCup, LastUnlockedCup);
		}
		if ((p_debugInfo & DebugInfo.Races) != 0)
		{
			stringBuilder.Append("\n\n\tRACES --------------------------");
			// One line per race, in list order; an empty Races list leaves just the section
			// heading.
			for (int i = 0; i < Races.Count; i++)
			{
				PlayerRace playerRace = Races[i];
				stringBuilder.AppendFormat("\n\t[{0}]\n\t\t\t\t\tBestPos: {1}\tScore: {2}\tBestTime: {3}", playerRace.ItemId, playerRace.BestPosition, playerRace.Score, playerRace.BestTime);
			}
		}
		stringBuilder.Append("\n\nUNLOCKABLES --------------------------");
		DebugUnlockable(ClassicTuneUnlockable, "CLASSIC TUNE", stringBuilder);
		DebugUnlockable(FinalCarUnlockable, "SECRET CAR", stringBuilder);
		DebugUnlockable(PixelCameraUnlockable, "RETRO MODE", stringBuilder);
		if ((p_debugInfo & DebugInfo.None) == 0)
		{
			stringBuilder.Append("\n\t----------------------------------\n");
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Gives a blank profile that keeps only the telemetry of p_profile, through
	/// ProfileTelemetryData's copy constructor; a null p_profile yields an entirely default
	/// profile.
	/// </summary>
	public static UserProfile CreateNewAndCopyTelemetryData(UserProfile p_profile)
	{
		UserProfile userProfile = new UserProfile();
		if (p_profile != null)
		{
			userProfile.TelemetryData = new ProfileTelemetryData(p_profile.TelemetryData);
		}
		return userProfile;
	}

	public static byte[] Serialize(UserProfile p_profile)
	{
		byte[] result;
		// ToArray copies the stream's contents, so the returned array is still valid after the
		// using block disposes the stream.
		using (MemoryStream memoryStream = new MemoryStream())
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			binaryFormatter.Serialize(memoryStream, p_profile);
			result = memoryStream.ToArray();
		}
		return result;
	}

	public static UserProfile Deserialize(byte[] p_data)
	{
		UserProfile result = null;
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		// The binder must be set before Deserialize runs; every type named in the data is then
		// checked by ProfileTypesBinder.BindToType.
		binaryFormatter.Binder = new ProfileTypesBinder();
		using (MemoryStream serializationStream = new MemoryStream(p_data))
		{
			// The cast throws if the data's root object is an allowed type other than UserProfile.
			result = (UserProfile)binaryFormatter.Deserialize(serializationStream);
		}
		return result;
	}

	/// <summary>
	/// Both arguments are dereferenced throughout, so neither may be null. The result starts as a
	/// new default profile and every field is then overwritten.
	/// </summary>
	public static UserProfile Merge(UserProfile p_localProfile, UserProfile p_remoteProfile)
	{
		UserProfile userProfile = new UserProfile();
		userProfile.UserProfileVersion = Mathf.Max(p_localProfile.UserProfileVersion, p_remoteProfile.UserProfileVersion);
		userProfile.RevisionNumber = Mathf.Max(p_localProfile.RevisionNumber, p_remoteProfile.RevisionNumber);
		userProfile.LastSyncRevisionNumber = Mathf.Max(p_localProfile.LastSyncRevisionNumber, p_remoteProfile.LastSyncRevisionNumber);
		userProfile.NumberOfTokens = Mathf.Max(p_localProfile.NumberOfTokens, p_remoteProfile.NumberOfTokens);
		userProfile.TotalRaceCount = Mathf.Max(p_localProfile.TotalRaceCount, p_remoteProfile.TotalRaceCount);
		userProfile.TotalRaceTime = Mathf.Max(p_localProfile.TotalRaceTime, p_remoteProfile.TotalRaceTime);
		// The local telemetry object is assigned itself, not copied, so the merged profile and
		// p_localProfile share it.
		userProfile.TelemetryData = p_localProfile.TelemetryData;
		// Keeps the greater Tutorial value; on a tie the remote value is taken, which is the same
		// value.
		userProfile.Tutorial = ((p_localProfile.Tutorial <= p_remoteProfile.Tutorial) ? p_remoteProfile.Tutorial : p_localProfile.Tutorial);
		userProfile.Races = MergePlayerRaces(p_localProfile.Races, p_remoteProfile.Races);
		userProfile.Cities = MergeLists(p_localProfile.Cities, p_remoteProfile.Cities);
		userProfile.Cups = MergeLists(p_localProfile.Cups, p_remoteProfile.Cups);
		userProfile.Upgrades = MergeLists(p_localProfile.Upgrades, p_remoteProfile.Upgrades);
		userProfile.Cars = MergeLists(p_localProfile.Cars, p_remoteProfile.Cars);
		userProfile.CongratsFinished = MergeLists(p_localProfile.CongratsFinished, p_remoteProfile.CongratsFinished);
		userProfile.CongratsCompleted = MergeLists(p_localProfile.CongratsCompleted, p_remoteProfile.CongratsCompleted);
		// Pending congratulations come only from the local profile; the remote list is ignored.
		userProfile.CongratsPending = p_localProfile.CongratsPending;
		userProfile.CongratsGolden = MergeLists(p_localProfile.CongratsGolden, p_remoteProfile.CongratsGolden);
		userProfile.FavoriteSpeedUnity = p_localProfile.FavoriteSpeedUnity;
		userProfile.InputType = p_localProfile.InputType;
		userProfile.LastChosenCar = p_localProfile.LastChosenCar;
		userProfile.SelectedLanguage = p_localProfile.SelectedLanguage;
		userProfile.LastUnlockedCup = p_localProfile.LastUnlockedCup;
		userProfile.LastPlayedCup = p_localProfile.LastPlayedCup;
		userProfile.IsLoggedToFacebook = p_localProfile.IsLoggedToFacebook;
		userProfile.FacebookAutoLogin = p_localProfile.FacebookAutoLogin;
		userProfile.ShouldDoSocialLogin = p_localProfile.ShouldDoSocialLogin;
		userProfile.ShownCreditsBeforeGameOver = p_localProfile.ShownCreditsBeforeGameOver || p_remoteProfile.ShownCreditsBeforeGameOver;
		userProfile.SystemLanguageSet = p_localProfile.SystemLanguageSet || p_remoteProfile.SystemLanguageSet;
		userProfile.HasSeenUnlockAnimation = p_localProfile.HasSeenUnlockAnimation;
		userProfile.HasFinishedFirstRace = p_localProfile.HasFinishedFirstRace || p_remoteProfile.HasFinishedFirstRace;
		userProfile.HasPendingUpgrade = p_localProfile.HasPendingUpgrade || p_remoteProfile.HasPendingUpgrade;
		userProfile.HasPlayedTutorial = p_localProfile.HasPlayedTutorial || p_remoteProfile.HasPlayedTutorial;
		userProfile.MusicOn = p_localProfile.MusicOn;
		userProfile.SFXOn = p_localProfile.SFXOn;
		userProfile.SpeechOn = p_localProfile.SpeechOn;
		userProfile.ClassicTuneOn = p_localProfile.ClassicTuneOn;
		userProfile.PixelCameraOn = p_localProfile.PixelCameraOn;
		userProfile.UnlockedFullGame = p_localProfile.UnlockedFullGame || p_remoteProfile.UnlockedFullGame;
		// For example, local 2 and remote 4 give 6.
		userProfile.UnlockedGameMode = (byte)(p_localProfile.UnlockedGameMode | p_remoteProfile.UnlockedGameMode);
		userProfile.ClassicTuneUnlockable = ProfileUnlockable.Merge(p_localProfile.ClassicTuneUnlockable, p_remoteProfile.ClassicTuneUnlockable);
		userProfile.PixelCameraUnlockable = ProfileUnlockable.Merge(p_localProfile.PixelCameraUnlockable, p_remoteProfile.PixelCameraUnlockable);
		userProfile.FinalCarUnlockable = ProfileUnlockable.Merge(p_localProfile.FinalCarUnlockable, p_remoteProfile.FinalCarUnlockable);
		// Applied after the Max above, so local revision 5 and remote 7 produce revision 8, one
		// past both inputs.
		userProfile.RevisionNumber++;
		return userProfile;
	}

	/// <summary>
	/// Keeps every entry of p_listA, duplicates included, in order, then appends items of p_listB
	/// that Contains does not find. For example, [x, y] with [y, z] gives [x, y, z]. Matching uses
	/// the element type's Equals.
	/// </summary>
	private static List<T> MergeLists<T>(List<T> p_listA, List<T> p_listB)
	{
		List<T> mergedList = new List<T>(p_listA);
		for (int i = 0; i < p_listB.Count; i++)
		{
			if (!mergedList.Contains(p_listB[i]))
			{
				mergedList.Add(p_listB[i]);
			}
		}
		return mergedList;
	}

	/// <summary>
	/// Pairs races by Contains/IndexOf, that is by PlayerRace equality, and keeps one entry per
	/// matched pair plus every unmatched race from either list.
	/// </summary>
	private static List<PlayerRace> MergePlayerRaces(List<PlayerRace> p_listA, List<PlayerRace> p_listB)
	{
		List<PlayerRace> mergedRaces = new List<PlayerRace>();
		for (int i = 0; i < p_listA.Count; i++)
		{
			PlayerRace playerRace = p_listA[i];
			if (!p_listB.Contains(playerRace))
			{
				mergedRaces.Add(playerRace);
				continue;
			}
			PlayerRace otherRace = p_listB[p_listB.IndexOf(playerRace)];
			PlayerRace bestRace;
			// On equal scores a BestPosition of 0 counts as no position, so the other side wins.
			// Otherwise the lower position wins, with the local race winning ties. For example,
			// score 3 with position 0 against score 3 with position 2 picks the position-2 race.
			if (playerRace.Score == otherRace.Score)
			{
				if (playerRace.BestPosition == 0)
				{
					bestRace = otherRace;
				}
				else if (otherRace.BestPosition == 0)
				{
					bestRace = playerRace;
				}
				else if (playerRace.BestPosition <= otherRace.BestPosition)
				{
					bestRace = playerRace;
				}
				else
				{
					bestRace = otherRace;
				}
			}
			else
			{
				bestRace = ((playerRace.Score <= otherRace.Score) ? otherRace : playerRace);
			}
			// Times of 0.01 or less count as unset. Only when both sides have a time is the
			// smaller one written onto the chosen race; for example, 45.2 and 43.8 give 43.8.
			if (playerRace.BestTime > 0.01 && otherRace.BestTime > 0.01)
			{
				bestRace.BestTime = Math.Min(playerRace.BestTime, otherRace.BestTime);
			}
			mergedRaces.Add(bestRace);
		}
		// Adds remote races that had no local match; a matched remote race is skipped because the
		// chosen entry already equals it.
		for (int j = 0; j < p_listB.Count; j++)
		{
			PlayerRace playerRace = p_listB[j];
			if (!mergedRaces.Contains(playerRace))
			{
				mergedRaces.Add(playerRace);
			}
		}
		return mergedRaces;
	}

	/// <summary>
	/// Lets the formatter make only the profile's own types, plain values and generic collections
	/// of them; any other type in the data is refused before it is made.
	/// </summary>
	private sealed class ProfileTypesBinder : SerializationBinder
	{
		public override Type BindToType(string p_assemblyName, string p_typeName)
		{
			// Builds an assembly-qualified name; Type.GetType returns null when it cannot resolve
			// it, and that case is refused the same way as a disallowed type.
			Type type = Type.GetType(p_typeName + ", " + p_assemblyName);
			if (type == null || !IsAllowed(type))
			{
				// Throwing here stops deserialization before any object of that type is created.
				throw new SerializationException("A profile can't hold the type " + p_typeName);
			}
			return type;
		}

		/// <summary>
		/// Arrays are judged by their element type. Types from UserProfile's own assembly,
		/// primitives, enums and string are accepted. Generic types from System.Collections.Generic
		/// are accepted only if every type argument passes this same check, recursively. So
		/// List&lt;PlayerRace&gt; and List&lt;int[]&gt; pass, while a List&lt;DateTime&gt; fails
		/// because DateTime is not primitive.
		/// </summary>
		private static bool IsAllowed(Type p_type)
		{
			if (p_type.IsArray)
			{
				return IsAllowed(p_type.GetElementType());
			}
			if (p_type.Assembly == typeof(UserProfile).Assembly || p_type.IsPrimitive || p_type.IsEnum || p_type == typeof(string))
			{
				return true;
			}
			return p_type.IsGenericType && p_type.Namespace == "System.Collections.Generic" && Array.TrueForAll(p_type.GetGenericArguments(), IsAllowed);
		}
	}
}
