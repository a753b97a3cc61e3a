using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine sounds of each motor type.
/// </summary>
[Serializable]
public class CarMotorSoundsDataList
{
	[Serializable]
	public class MotorSoundData
	{
		public MotorType MotorType;

		/// <summary>
		/// The motor's sounds from idle to top revs.
		/// </summary>
		public List<AudioClip> MotorSounds = new List<AudioClip>();

		/// <summary>
		/// Name of the audio mixer group the motor plays through.
		/// </summary>
		public string EngineMixerGroup = "Engine";
	}

	public List<MotorSoundData> MotorSoundsData = new List<MotorSoundData>();

	/// <summary>
	/// A motor type without sounds in the list gets an empty entry.
	/// </summary>
	public MotorSoundData GetMotorSoundsForMotorType(MotorType p_motorType)
	{
		MotorSoundData data = MotorSoundsData.Find(d => d.MotorType == p_motorType);
		return data ?? new MotorSoundData { MotorType = p_motorType };
	}
}
