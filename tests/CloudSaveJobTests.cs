/*
 * Tests how the player's profile is kept in PlayerPrefs under "user_profile" and in a cloud-save
 * file under DataDir, and how loading merges the two. Each test seeds one or both copies and calls
 * SocialManager.Authenticate; the tests then expect UserProfilePersistence to hold the loaded
 * profile. The tests then read each copy back to see what was written. DeviceCopy parses the
 * PlayerPrefs JSON with LitJson, while the cloud file is written and read with
 * UserProfile.Serialize and Deserialize.
 */
using System;
using System.IO;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.player.race;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The profile is kept on the device and in the cloud copy, and merged.</summary>
    public class CloudSaveJobTests : GameTest
    {
        /// <summary>
        /// The cloud copy's path. The tests that seed it create its folder before writing.
        /// </summary>
        private string CloudFile
        {
            get { return Path.Combine(DataDir, "cloud_saves", "horizon_cloud_save"); }
        }

        /// <summary>
        /// A player race for the game race with the given id, with tokens collected, best position
        /// and best time. The time defaults to 0 when a test does not care about it.
        /// </summary>
        private static PlayerRace Race(string p_id, int p_tokens, int p_position, double p_time = 0)
        {
            return new PlayerRace(new Race { ItemId = p_id }) { TokensCollected = p_tokens, BestPosition = p_position, BestTime = p_time };
        }

        private static UserProfile DeviceCopy()
        {
            return JsonMapper.ToObject<UserProfile>(PlayerPrefs.GetString("user_profile"));
        }

        [Fact]
        public void SavedProfileIsWrittenOnTheDeviceAndInTheCloudCopy()
        {
            SocialManager.Instance.Authenticate();
            UserProfilePersistence.Instance.UserProfile.Races.Add(Race("san_francisco_01", 10, 1));
            UserProfilePersistence.Instance.IncreaseNumberOfTokens(42);
            UserProfilePersistence.Instance.CommitProfile();

            UserProfile device = DeviceCopy();
            UserProfile cloud = UserProfile.Deserialize(File.ReadAllBytes(CloudFile));
            Assert.Equal(42, device.NumberOfTokens);
            Assert.Equal(42, cloud.NumberOfTokens);
            Assert.Equal("san_francisco_01", Assert.Single(cloud.Races).BaseGameItemId);
            // Both copies should come from the same commit: the cloud's last-synced revision
            // equals its own revision, and the device copy has that same revision.
            Assert.Equal(cloud.RevisionNumber, cloud.LastSyncRevisionNumber);
            Assert.Equal(cloud.RevisionNumber, device.RevisionNumber);
            Assert.Equal(42, UserProfilePersistence.Instance.UserProfile.NumberOfTokens);
        }

        [Fact]
        public void LoadingWithTheCloudCopyAheadGivesTheMergedProfile()
        {
            // The device copy is behind, at revision 2, and has MusicOn off, 10 tokens and a best
            // time of 80 on san_francisco_01.
            UserProfile device = new UserProfile { NumberOfTokens = 10, RevisionNumber = 2, MusicOn = false };
            device.Races.Add(Race("san_francisco_01", 10, 3, 80));
            PlayerPrefs.SetString("user_profile", JsonMapper.ToJson(device));
            // The cloud copy is ahead, at revision 7. It has 30 tokens, 12 tokens and a time of 90
            // on the same race, and a second race the device lacks.
            UserProfile cloud = new UserProfile { NumberOfTokens = 30, RevisionNumber = 7 };
            cloud.Races.Add(Race("san_francisco_01", 12, 2, 90));
            cloud.Races.Add(Race("san_francisco_02", 5, 4));
            Directory.CreateDirectory(Path.GetDirectoryName(CloudFile));
            File.WriteAllBytes(CloudFile, UserProfile.Serialize(cloud));

            SocialManager.Instance.Authenticate();
            UserProfile loaded = UserProfilePersistence.Instance.UserProfile;

            // Traced through the seeds, the merged profile has 30 tokens from the cloud and
            // MusicOn still off as on the device. It has revision 9, above both 2 and 7, and both
            // races. On san_francisco_01 it keeps the higher score (12 over 10) and the lower time
            // (80 over 90).
            Assert.Equal(30, loaded.NumberOfTokens);
            Assert.Equal(9, loaded.RevisionNumber);
            Assert.False(loaded.MusicOn);
            Assert.Equal(2, loaded.Races.Count);
            PlayerRace first = loaded.Races.Find(r => r.BaseGameItemId == "san_francisco_01");
            Assert.Equal(12, first.Score);
            Assert.Equal(80, first.BestTime);
            // The merge is also written back: the device copy now has the cloud's 30 tokens, and
            // the cloud file keeps both races.
            Assert.Equal(30, DeviceCopy().NumberOfTokens);
            Assert.Equal(2, UserProfile.Deserialize(File.ReadAllBytes(CloudFile)).Races.Count);
        }

        [Fact]
        public void SignedOutTheDeviceCopyAloneIsUsed()
        {
            // With SIGNIN set to off, the tests expect the player to stay signed out.
            Environment.SetEnvironmentVariable("SIGNIN", "off");
            PlayerPrefs.SetString("user_profile", JsonMapper.ToJson(new UserProfile { NumberOfTokens = 10 }));
            Directory.CreateDirectory(Path.GetDirectoryName(CloudFile));
            File.WriteAllBytes(CloudFile, UserProfile.Serialize(new UserProfile { NumberOfTokens = 30 }));

            UserProfile loaded = null;
            SocialManager.Instance.Authenticate();
            UserProfilePersistence.Instance.Load(p => loaded = p);
            UserProfilePersistence.Instance.SaveCurrent();

            // Signed out, only the device copy counts: the load gives its 10 tokens, and saving
            // leaves the cloud file at its seeded 30.
            Assert.Equal(10, loaded.NumberOfTokens);
            Assert.Equal(30, UserProfile.Deserialize(File.ReadAllBytes(CloudFile)).NumberOfTokens);
            // The seed set no revision. After the load and one save, the device copy's revision is
            // expected to be 2.
            Assert.Equal(2, DeviceCopy().RevisionNumber);
        }
    }
}
