/*
 * Tests of the progression rules applied by PlayerItemValidator.Validate: what a new player starts
 * with, race unlocks by place, cup and city unlocks by tokens, prize cars, pending upgrades, and
 * the token and pro-stamp rules. Each test records results on the live profile of
 * UserProfilePersistence through Result or Win, calls Validate again, and reads the resulting
 * player items through Ids. Most tests call Validate once first so that the starting cups, cities
 * and races exist before results are written.
 */
using System.Linq;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.player.race;
using com.branevia.retroracers.model.item.player.upgrade;
using com.branevia.retroracers.model.item.game.upgrade;
using LitJson;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The progression rules of PlayerItemValidator: unlocks by tokens and places, prize cars, upgrades.</summary>
    public class ProgressionTests : GameTest
    {
        private static UserProfile Profile
        {
            get { return UserProfilePersistence.Instance.UserProfile; }
        }

        /// <summary>
        /// Reuses the container's record for the race, or makes one from the game item, and adds it
        /// to the profile. Position and tokens then replace, rather than add to, any earlier
        /// values.
        /// </summary>
        private static PlayerRace Result(string p_raceId, int p_position, int p_tokens = 0)
        {
            PlayerRace race = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>(p_raceId)
                ?? new PlayerRace(GameItemContainer.Instance.GetGameItem<Race>(p_raceId));
            UserProfilePersistence.Instance.AddPlayerRaceToUserProfile(race, false);
            race.BestPosition = p_position;
            race.TokensCollected = p_tokens;
            return race;
        }

        /// <summary>
        /// A first place with 0 tokens for each race id.
        /// </summary>
        private static void Win(params string[] p_raceIds)
        {
            foreach (string id in p_raceIds)
            {
                Result(id, 1);
            }
        }

        /// <summary>
        /// Base game ids of every player item of type T, in container order; the Equal asserts
        /// depend on that order.
        /// </summary>
        private static string[] Ids<T>() where T : com.branevia.retroracers.model.item.player.PlayerItem
        {
            return PlayerItemContainer.Instance.GetPlayerItemsByType<T>().Select(i => i.BaseGameItemId).ToArray();
        }

        [Fact]
        public void ANewPlayerGetsTheFirstCupCityRaceAndCarSaved()
        {
            PlayerItemValidator.Validate();

            UserProfile saved = JsonMapper.ToObject<UserProfile>(PlayerPrefs.GetString("user_profile"));
            Assert.Equal(new[] { "01_california", "ev_chinese_new_year" }, saved.Cups.Select(c => c.BaseGameItemId));
            Assert.Equal(new[] { "city_tutorial", "city_1", "city_event_1" }, saved.Cities.Select(c => c.BaseGameItemId));
            Assert.Equal(new[] { "tutorial", "san_francisco_01", "event_chinese_new_year" }, saved.Races.Select(r => r.BaseGameItemId));
            Assert.Equal(new[] { "cruiser" }, saved.Cars.Select(c => c.BaseGameItemId));
            Assert.Equal("01_california", saved.LastUnlockedCup);
            // Only one analytics event is expected, for the first cup. Its RaceId is "Invalid" and
            // its GameRaceCount is 0 because no race has been run.
            Assert.Equal(new[] { "Analytics event CupUnlocked {\"CupId\":\"01_california\",\"RaceId\":\"Invalid\",\"GameRaceCount\":0}" },
                Player.Log.Where(l => l.StartsWith("Analytics event ")));
        }

        [Fact]
        public void EachNextRaceOfACityOpensAfterAFinishInTheFirstFive()
        {
            PlayerItemValidator.Validate();
            // Sixth place does not open the next race; the fifth place below does, and only the
            // next one.
            Result("san_francisco_01", 6);
            PlayerItemValidator.Validate();
            Assert.DoesNotContain("san_francisco_02", Ids<PlayerRace>());

            Result("san_francisco_01", 5);
            PlayerItemValidator.Validate();
            Assert.Contains("san_francisco_02", Ids<PlayerRace>());
            Assert.DoesNotContain("san_francisco_03", Ids<PlayerRace>());
        }

        [Fact]
        public void CupsAndCitiesOpenWhenTheTokensOfAllRacesReachTheirCost()
        {
            PlayerItemValidator.Validate();
            // 60 tokens open bonus_1 but not 02_brazil.
            Result("tutorial", 1, 60);
            PlayerItemValidator.Validate();
            Assert.Contains("bonus_1", Ids<com.branevia.retroracers.model.item.player.city.PlayerCity>());
            Assert.DoesNotContain("02_brazil", Ids<com.branevia.retroracers.model.item.player.cup.PlayerCup>());

            // 60 + 45 tokens plus the 5 coins give the 110 asserted below, so coins count toward
            // the total.
            Result("san_francisco_01", 2, 45).CoinsCollected = 5;
            PlayerItemValidator.Validate();

            Assert.Equal(110, Profile.NumberOfTokens);
            Assert.Contains("02_brazil", Ids<com.branevia.retroracers.model.item.player.cup.PlayerCup>());
            Assert.Contains("city_3", Ids<com.branevia.retroracers.model.item.player.city.PlayerCity>());
            // city_4 stays closed at 110 tokens.
            Assert.DoesNotContain("city_4", Ids<com.branevia.retroracers.model.item.player.city.PlayerCity>());
            Assert.Equal("02_brazil", Profile.LastUnlockedCup);
        }

        [Fact]
        public void GoldenCupsAndBonusCitiesGivePrizeCarsAndAllOfThemTheFinalCar()
        {
            // Signed in, so the achievement unlock is logged.
            SocialManager.Instance.Authenticate();
            PlayerItemValidator.Validate();
            // Winning all six California races gives dustdriver, which is then recorded as the
            // last car unlocked.
            Win("tutorial", "san_francisco_01", "san_francisco_02", "san_francisco_03", "sequoia_national_park_01", "sequoia_national_park_02");
            PlayerItemValidator.Validate();
            Assert.Equal(new[] { "cruiser", "dustdriver" }, Ids<PlayerCarModel>());
            Assert.Equal("dustdriver", UserProfilePersistence.Instance.LastCarUnlockedId);

            // A death_valley win adds bliss, while explorer still needs more.
            Win("death_valley");
            PlayerItemValidator.Validate();
            Assert.Contains("bliss", Ids<PlayerCarModel>());
            Assert.DoesNotContain("explorer", Ids<PlayerCarModel>());

            // 400 tokens followed by a Validate open the rest of the map, so the races won next
            // are all open. Event races are left out.
            Result("tutorial", 1, 400);
            PlayerItemValidator.Validate();
            Win(GameItemContainer.Instance.GetItemsOfType<Race>().Select(r => r.ItemId).Where(id => !id.StartsWith("event")).ToArray());
            PlayerItemValidator.Validate();

            Assert.Contains("explorer", Ids<PlayerCarModel>());
            Assert.True(Profile.FinalCarUnlockable.Unlocked);
            Assert.True(Profile.ClassicTuneUnlockable.Unlocked);
            // The pixel camera stays locked though every non-event race is won.
            Assert.False(Profile.PixelCameraUnlockable.Unlocked);
            Assert.Contains(Player.Log, l => l.Contains("achievement " + HCAndroidConstants.achievement_pathfinder + " unlocked"));
        }

        [Fact]
        public void AnUpgradeIsPendingWhileFewerAreOwnedThanGoldenCities()
        {
            PlayerItemValidator.Validate();
            // One won race with no upgrade owned leaves an upgrade pending; owning one clears it.
            Win("tutorial");
            PlayerItemValidator.Validate();
            Assert.True(Profile.HasPendingUpgrade);

            UserProfilePersistence.Instance.AddPlayerUpgradeToUserProfile(new PlayerUpgrade(GameItemContainer.Instance.GetGameItem<Upgrade>("nitro")), true);
            PlayerItemValidator.Validate();
            Assert.False(Profile.HasPendingUpgrade);
        }

        [Fact]
        public void TokensFallWithThePlaceAndTheProStampNeedsTheFullPrizeAndEveryCoin()
        {
            // Third place on san_francisco_01 earns 6 tokens, and sixth place earns 0.
            Assert.Equal(new[] { 6, 0 }, new[] { 3, 6 }.Select(p => PlayerItemValidator.GetTokensCollected("san_francisco_01", p)));

            PlayerItemValidator.Validate();
            Race race = GameItemContainer.Instance.GetGameItem<Race>("san_francisco_01");
            // With 9 against 10 no pro stamp is given; with 10 and 10 it is. Result then reads the
            // same record back.
            PlayerItemValidator.ValidateProScore(race, 10, 9);
            Assert.False(Result("san_francisco_01", 1).HasProScore);
            PlayerItemValidator.ValidateProScore(race, 10, 10);
            Assert.True(Result("san_francisco_01", 1).HasProScore);
        }
    }
}
