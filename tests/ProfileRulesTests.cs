/*
 * Tests for merging profiles, saving and loading across the device and cloud copies, and the
 * signed-out social layer. Each fact builds UserProfile objects or drives a persistence provider,
 * then reads back what was written: the "user_profile" PlayerPrefs key holds the device copy as
 * JSON, and the "cloud_saves" folder under DataDir holds the cloud copy. Tests that need a
 * signed-in player call SocialManager.Instance.Authenticate first. Setting SIGNIN to "off" before
 * that call makes the sign-in fail, so the cloud provider and the reports are tested signed out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.player.city;
using com.branevia.retroracers.model.item.player.race;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules the cloud save and the play-services rest on.</summary>
    public class ProfileRulesTests : GameTest
    {
        /// <summary>
        /// Wraps a new Race that carries only the id, so merge results can be told apart by
        /// BaseGameItemId; the time defaults to 0.
        /// </summary>
        private static PlayerRace Race(string p_id, int p_tokens, int p_position, double p_time = 0)
        {
            return new PlayerRace(new Race { ItemId = p_id }) { TokensCollected = p_tokens, BestPosition = p_position, BestTime = p_time };
        }

        /// <summary>
        /// Appends the races in the order given, so a later index into Races refers to that order.
        /// </summary>
        private static UserProfile WithRaces(params PlayerRace[] p_races)
        {
            UserProfile profile = new UserProfile();
            profile.Races.AddRange(p_races);
            return profile;
        }

        [Fact]
        public void MergeKeepsTheBetterResultOfEachRaceAndThisDevicesOnATie()
        {
            // The cases: "a" has more tokens (12 against 10) and a better time (80 against 90) on
            // the remote copy. "b" has position 0 on this device against 6. "c" ties on tokens but
            // the remote copy has place 2 and time 70. "d" exists only here, "e" only remotely,
            // and "f" is identical on both.
            UserProfile local = WithRaces(Race("a", 10, 3, 90), Race("b", 8, 0), Race("c", 8, 4), Race("d", 5, 2));
            UserProfile remote = WithRaces(Race("a", 12, 5, 80), Race("b", 8, 6), Race("c", 8, 2, 70), Race("e", 1, 1), Race("f", 10, 1));
            // "f" is appended after a, b, c and d, so index 4 is this device's "f", which alone
            // gets the pro stamp.
            local.Races.Add(Race("f", 10, 1));
            local.Races[4].HasProScore = true;

            List<PlayerRace> races = UserProfile.Merge(local, remote).Races;
            PlayerRace Get(string p_id) => races.Find(r => r.BaseGameItemId == p_id);

            // Six distinct ids, a to f, so "f" from both sides must have become one entry.
            Assert.Equal(6, races.Count);
            // On a full tie the device's copy is kept, so its pro stamp survives.
            Assert.True(Get("f").HasProScore);
            // The remote copy of "a" wins with 12 tokens, and its time of 80 comes with it.
            Assert.Equal(12, Get("a").Score);
            Assert.Equal(80, Get("a").BestTime);
            // A position of 0 on this device loses to the remote 6, so 0 counts as no place rather
            // than as the best one.
            Assert.Equal(6, Get("b").BestPosition);
            Assert.Equal(2, Get("c").BestPosition);
            Assert.Equal(70, Get("c").BestTime);
            Assert.NotNull(Get("d"));
            Assert.NotNull(Get("e"));
        }

        [Fact]
        public void MergeJoinsProgressAndKeepsTheDevicesSettings()
        {
            // This device has revision 4 and the remote copy has 6.
            UserProfile local = new UserProfile { RevisionNumber = 4, NumberOfTokens = 50, MusicOn = false, LastChosenCar = "bliss", HasPlayedTutorial = true };
            local.CongratsFinished.Add("01_california");
            local.CongratsPending.AddRange(new[] { "x", "y" });
            local.Cities.Add(new PlayerCity { BaseGameItemId = "death_valley", IsBonusAndSeenPopup = true });
            UserProfile remote = new UserProfile { RevisionNumber = 6, NumberOfTokens = 40, UnlockedFullGame = true, HasSeenUnlockAnimation = true };
            remote.Cities.Add(new PlayerCity { BaseGameItemId = "death_valley" });
            remote.CongratsFinished.AddRange(new[] { "01_california", "02_brazil" });
            remote.FinalCarUnlockable.Unlocked = true;

            UserProfile merged = UserProfile.Merge(local, remote);

            // One past the higher revision: max(4, 6) + 1 = 7.
            Assert.Equal(7, merged.RevisionNumber);
            // 50 is this device's count and also the larger of 50 and 40.
            Assert.Equal(50, merged.NumberOfTokens);
            Assert.False(merged.MusicOn);
            Assert.Equal("bliss", merged.LastChosenCar);
            // A progress flag set on either side stays set: the tutorial comes from this device,
            // and the full game and final car from the remote copy.
            Assert.True(merged.HasPlayedTutorial && merged.UnlockedFullGame && merged.FinalCarUnlockable.Unlocked);
            // Finished congratulations are joined without repeating "01_california".
            Assert.Equal(new[] { "01_california", "02_brazil" }, merged.CongratsFinished);
            Assert.Equal(new[] { "x", "y" }, merged.CongratsPending);
            // The city present on both sides becomes a single entry that keeps this device's popup
            // flag.
            Assert.True(merged.Cities.Single().IsBonusAndSeenPopup);
            // The unlock-animation flag is set only remotely and comes back false, so it is
            // treated as this device's setting, not as progress.
            Assert.False(merged.HasSeenUnlockAnimation);
        }

        [Fact]
        public void SaveBumpsTheRevisionOfACopyAndSignedOutStopsAtTheDevice()
        {
            // No Authenticate call is made here, so the save runs signed out.
            UserProfile profile = new UserProfile { RevisionNumber = 4, NumberOfTokens = 3 };
            UserProfile saved = null;

            new UserProfilePersistenceManager().SaveProfile(profile, p => saved = p);

            // The caller's profile keeps revision 4, and the callback receives a copy bumped to 5.
            Assert.Equal(4, profile.RevisionNumber);
            Assert.Equal(5, saved.RevisionNumber);
            Assert.Equal(5, JsonMapper.ToObject<UserProfile>(PlayerPrefs.GetString("user_profile")).RevisionNumber);
            // Signed out, no cloud folder is created.
            Assert.False(Directory.Exists(Path.Combine(DataDir, "cloud_saves")));
        }

        [Fact]
        public void FirstSignedInLoadSeedsTheCloudCopyAndStampsTheSync()
        {
            SocialManager.Instance.Authenticate();
            // The device copy starts at revision 3 with 9 tokens, and there is no cloud file yet.
            PlayerPrefs.SetString("user_profile", JsonMapper.ToJson(new UserProfile { RevisionNumber = 3, NumberOfTokens = 9 }));
            UserProfile loaded = null;

            new UserProfilePersistenceManager().LoadProfile(p => loaded = p);

            UserProfile device = JsonMapper.ToObject<UserProfile>(PlayerPrefs.GetString("user_profile"));
            Assert.Equal(9, loaded.NumberOfTokens);
            // After the load, the sync stamp equals the revision on both the returned copy and the
            // device copy.
            Assert.Equal(loaded.RevisionNumber, loaded.LastSyncRevisionNumber);
            Assert.Equal(loaded.LastSyncRevisionNumber, device.LastSyncRevisionNumber);
            // The cloud file is in the binary form read by UserProfile.Deserialize, not JSON.
            Assert.Equal(9, UserProfile.Deserialize(File.ReadAllBytes(Path.Combine(DataDir, "cloud_saves", "horizon_cloud_save"))).NumberOfTokens);
        }

        [Fact]
        public void DeviceCopyMissingOrEmptyGivesANewProfileAndResetKeepsTheRevision()
        {
            PlayerPrefsPersistenceProvider provider = new PlayerPrefsPersistenceProvider();
            // With no key stored, the load gives a new profile starting at "01_california".
            Assert.Equal("01_california", provider.LoadSynchronous().LastPlayedCup);
            // An empty string and a truncated JSON object both fall back to a new profile with 0
            // tokens instead of failing.
            PlayerPrefs.SetString("user_profile", "");
            Assert.Equal(0, provider.LoadSynchronous().NumberOfTokens);
            PlayerPrefs.SetString("user_profile", "{\"NumberOfTokens\":");
            Assert.Equal(0, provider.LoadSynchronous().NumberOfTokens);

            provider.Save(new UserProfile { RevisionNumber = 7, LastSyncRevisionNumber = 6, NumberOfTokens = 80 }, null);
            // The reset clears progress such as the 80 tokens but keeps revision 7 and sync stamp
            // 6.
            provider.ResetData();

            UserProfile reset = provider.LoadSynchronous();
            Assert.Equal(0, reset.NumberOfTokens);
            Assert.Equal(7, reset.RevisionNumber);
            Assert.Equal(6, reset.LastSyncRevisionNumber);
        }

        [Fact]
        public void CloudCopyRefusesWhileSignedOut()
        {
            Environment.SetEnvironmentVariable("SIGNIN", "off");
            SocialManager.Instance.Authenticate();
            GooglePlayPersistenceProvider cloud = new GooglePlayPersistenceProvider();
            // Both start non-null, so the Null asserts prove each callback ran and was given null.
            UserProfile loaded = new UserProfile();
            UserProfile stored = new UserProfile();

            cloud.Load(p => loaded = p);
            cloud.Save(new UserProfile(), p => stored = p);

            Assert.Null(loaded);
            Assert.Null(stored);
            Assert.False(Directory.Exists(Path.Combine(DataDir, "cloud_saves")));
        }

        [Fact]
        public void EachCloudCallIsAnsweredOnceThoughACallbackStartsTheNext()
        {
            SocialManager.Instance.Authenticate();
            GooglePlayPersistenceProvider cloud = new GooglePlayPersistenceProvider();
            int loads = 0, saves = 0;
            UserProfile reloaded = null, resaved = null;
            bool nullAnswered = false;

            // Saving null is answered with null.
            cloud.Save(null, p => nullAnswered = p == null);
            // The callback starts a second save while the first is still being answered. The count
            // proves the first callback runs once, and the nested save still completes with 6
            // tokens.
            cloud.Save(new UserProfile { NumberOfTokens = 5 }, p =>
            {
                if (++saves == 1)
                {
                    cloud.Save(new UserProfile { NumberOfTokens = 6 }, q => resaved = q);
                }
            });
            // Loading also reenters from its callback. The inner load reads 6, the last value
            // saved.
            cloud.Load(p =>
            {
                if (++loads == 1)
                {
                    cloud.Load(q => reloaded = q);
                }
            });

            Assert.True(nullAnswered);
            Assert.Equal(1, saves);
            Assert.Equal(6, resaved.NumberOfTokens);
            Assert.Equal(1, loads);
            Assert.Equal(6, reloaded.NumberOfTokens);
        }

        /// <summary>
        /// A serializable type other than UserProfile. Its OnDeserialized hook sets the static Made
        /// flag once an instance has been built.
        /// </summary>
        [Serializable]
        private class NotAProfile
        {
            public static bool Made;

            [System.Runtime.Serialization.OnDeserialized]
            private void OnDeserialized(System.Runtime.Serialization.StreamingContext p_context)
            {
                Made = true;
            }
        }

        [Fact]
        public void ACloudCopyOfAnotherTypeIsRefusedBeforeItIsMade()
        {
            MemoryStream data = new MemoryStream();
            // BinaryFormatter writes the NotAProfile type into the stream, so the bytes name the
            // wrong type.
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(data, new NotAProfile());

            // Made staying false shows the stream was rejected before any NotAProfile was
            // constructed.
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => UserProfile.Deserialize(data.ToArray()));
            Assert.False(NotAProfile.Made);
        }

        [Fact]
        public void OptedOutOfSignInReportsGoStraightToThePlatformAndAreLost()
        {
            Environment.SetEnvironmentVariable("SIGNIN", "off");
            SocialManager.Instance.Authenticate();
            SocialManager.Instance.ReportScore(10);
            SocialManager.Instance.ShowLeaderboardUI();

            // An empty queue "[]" means nothing was held back for a later send, and the log shows
            // the score was dropped.
            Assert.Equal("[]", PlayerPrefs.GetString("SocialMessageQueue"));
            Assert.Contains(UnityEngine.StandIn.Player.Log, l => l.Contains("Not signed in, not recorded: score 10"));
        }
    }
}
