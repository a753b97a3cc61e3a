/*
 * Tests of the map's menus, run through a Player harness. Each test sets saved progress where it
 * needs to, launches a scene with Launcher.Start and advances it with Player.Run. It then clicks
 * or presses controls found by hierarchy path, and checks the Player.Screen text dump, the
 * Player.Log lines, or the profile read back from PlayerPrefs. Setup helpers such as OpenSecondCup
 * must run before StartMap, because they save state that the map loads. Tests that call Relaunch
 * check only the state seen after it.
 */
using System.Linq;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.player.city;
using com.branevia.retroracers.model.item.player.race;
using Host;
using LitJson;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Game.Tests
{
    /// <summary>The map's menus: options, language and fonts, purchase and restore, special events, Facebook in the options.</summary>
    public class MapMenusJobTests : GameTest
    {
        private static UserProfile DeviceCopy()
        {
            // Deserializes a fresh UserProfile from the JSON saved under "user_profile", so
            // assertions see what was persisted rather than the live profile held by
            // UserProfilePersistence.
            return JsonMapper.ToObject<UserProfile>(PlayerPrefs.GetString("user_profile"));
        }

        private static void StartMap()
        {
            Launcher.Start("map");
            // Two seconds of running let the map build its canvas before any path is clicked.
            Player.Run(2f);
        }

        private static void Click(params string[] p_paths)
        {
            foreach (string path in p_paths)
            {
                // A click that lands on nothing fails here, naming the path, rather than later on
                // a missing screen line.
                Assert.True(Player.Click(path), "nothing active at " + path);
                // The 0.2 second pause lets each click take effect, for example opening a panel,
                // before the next path is looked up.
                Player.Run(0.2f);
            }
        }

        /// <summary>The tokens of the tutorial and a race of California open the second cup, whose cities the free game doesn't hold.</summary>
        private static void OpenSecondCup()
        {
            PlayerItemValidator.Validate();
            // Both races get first place and 60 tokens, 120 tokens in all.
            foreach (string id in new[] { "tutorial", "san_francisco_01" })
            {
                PlayerRace race = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>(id);
                race.BestPosition = 1;
                race.TokensCollected = 60;
            }
            PlayerItemValidator.Validate();
            UserProfilePersistence.Instance.SetSeenUnlockAnimation();
            // Saving makes the map launched afterwards load this progress.
            UserProfilePersistence.Instance.SaveCurrent();
        }

        #region Jobs

        [Fact]
        public void OptionsSwitchMusicEffectsAndSpeechAndShowTheStateStoredOnClosingAfterAQuit()
        {
            StartMap();
            // Clicking "On" switches each of the three sounds off, and Back closes the options,
            // which stores the state.
            Click("Canvas/OptionsButton", "Canvas/Options/Music/On", "Canvas/Options/SFX/On", "Canvas/Options/Speech/On", "Canvas/Options/Back");
            Assert.False(AudioManager.MusicOn);
            Assert.False(AudioManager.SFXOn);

            Relaunch();
            StartMap();
            Click("Canvas/OptionsButton");
            string screen = Player.Screen();
            // Screen lines read as the quoted text followed by its path in parentheses, and
            // "[button]" marks a clickable control, so showing Off means the setting is off.
            Assert.Contains("\"Music\"  (Canvas/Options/Music)", screen);
            Assert.Contains("[button] Canvas/Options/Music/Off", screen);
            Assert.Contains("[button] Canvas/Options/Speech/Off", screen);
            // No secret extra was unlocked, so the Secret bar is absent; the secret-bar test
            // covers the other case.
            Assert.DoesNotContain("Canvas/Options/Secret", screen);
            UserProfile saved = DeviceCopy();
            // The OR is false only when all three saved flags are false.
            Assert.False(saved.MusicOn || saved.SFXOn || saved.SpeechOn);
        }

        [Fact]
        public void ALanguageChosenGoesBackToTheTitleAndTheMapThenShowsItsTextsAndFont()
        {
            StartMap();
            Click("Canvas/OptionsButton", "Canvas/Options/Language");
            // "[x]" marks the language currently checked.
            Assert.Contains("[x] Canvas/LanguageMenu/English", Player.Screen());
            // Choosing a language other than the current one brings up BackToTitle, which loads
            // the title scene.
            Click("Canvas/LanguageMenu/Japanese", "Canvas/LanguageMenu/BackToTitle");
            Assert.Equal("title", Application.loadedLevelName);
            Assert.Equal("jp", DeviceCopy().SelectedLanguage);
            // The title needs time to show its prompt before its text can be read.
            Player.Run(1.5f);
            Assert.Contains("\"スタートを押してください\"  (Canvas/TitleMenu/PressStart)", Player.Screen());

            StartMap();
            Click("Canvas/OptionsButton");
            Assert.Contains("\"オプション\"  (Canvas/Options/Title)", Player.Screen());
            // Besides the text, the Title label's font is checked, so the Japanese font asset is
            // applied too.
            Assert.Equal("Retro_jp", Player.Find("Canvas/Options/Title").GetComponent<Text>().font.name);
        }

        [Fact]
        public void ALockedCityOffersTheFullGameWhichTheStoreDoesNotSellUntilBought()
        {
            OpenSecondCup();
            StartMap();
            // NextCup scrolls to the second cup, where Niteroi's Unlock button opens the purchase
            // popup.
            Click("Canvas/WorldMap/NextCup", "Canvas/WorldMap/Cups/Content/02_brazil/city_3/Unlock");
            // Counting the log first lets the check below search only the lines this purchase
            // wrote.
            int before = Player.Log.Count;
            Click("Canvas/UnlockPopup/Discounted/Buy");
            Assert.Contains("[Billing] Purchase of hc_full_game_unlock: not bought.", Player.Log.Skip(before));
            // A purchase that fails leaves the city locked.
            Assert.NotNull(Player.Find("Canvas/WorldMap/Cups/Content/02_brazil/city_3/Unlock"));

            // After this the store reports the product as owned, so the same Buy unlocks the game.
            Billing.MarkBought("hc_full_game_unlock");
            Click("Canvas/WorldMap/Cups/Content/02_brazil/city_3/Unlock", "Canvas/UnlockPopup/Discounted/Buy");
            Assert.Null(Player.Find("Canvas/WorldMap/Cups/Content/02_brazil/city_3/Unlock"));
            Assert.True(UserProfilePersistence.Instance.IsGameUnlocked());
            Assert.NotNull(Player.Find("Canvas/WorldMap/Cups/Content/02_brazil/city_3/city_button_select"));
        }

        [Fact]
        public void ACityUnlockedWhileShownIsReachedByThePadAndOpensItsRaces()
        {
            OpenSecondCup();
            // Marking these tutorial steps and the bonus-city popups as seen keeps any overlay
            // from taking the pad's inputs.
            foreach (TutorialSteps step in new[] { TutorialSteps.FinishedTutorialRace, TutorialSteps.FirstClickedCity, TutorialSteps.FirstBonusCity })
            {
                UserProfilePersistence.Instance.SetSeenTutorialStep(step);
            }
            PlayerItemContainer.Instance.GetPlayerItemsByType<PlayerCity>().ForEach(city => city.IsBonusAndSeenPopup = true);
            UserProfilePersistence.Instance.SaveCurrent();
            StartMap();
            // The product is marked bought only after the map is shown, so the city is still
            // locked when it is drawn and unlocks while on screen.
            Billing.MarkBought("hc_full_game_unlock");
            // The pad picks Niteroi's unlock button, buys the game and closes the message that follows.
            foreach (string input in new[] { "DPadRight", "DPadRight", "Action1", "Action1", "Action1" })
            {
                Player.Press("pad:" + input);
                Player.Run(1f);
            }
            // The highlight sits on the select button that replaced Unlock, so pad focus moved to
            // the newly unlocked city.
            Assert.Contains("\"SELECTED\"  (Canvas/WorldMap/Cups/Content/02_brazil/city_3/city_button_select/Highlight)", Player.Screen());
            Player.Press("pad:Action1");
            Player.Run(1f);
            // One more Action1 opens the city and lists its first race.
            Assert.Contains("\"Niteroi 1\"", Player.Screen());
        }

        [Fact]
        public void RestoreFromTheOptionsTellsWhetherTheGameWasBought()
        {
            StartMap();
            Click("Canvas/OptionsButton", "Canvas/Options/RestorePurchase");
            // With nothing bought, a restore logs False.
            Assert.Contains("[RestorePurchaseHelper] Game restored: False", Player.Log);

            // Only the discounted product is marked, and a restore counts it as buying the game.
            Billing.MarkBought("hc_full_game_unlock_50off");
            Click("Canvas/Options/RestorePurchase");
            Assert.Contains("[RestorePurchaseHelper] Game restored: True", Player.Log);
            // Either the saved copy or the live state may show the unlock.
            Assert.True(DeviceCopy().UnlockedFullGame || UserProfilePersistence.Instance.IsGameUnlocked());
        }

        [Fact]
        public void TheChineseNewYearShowsOnItsCupAndOpensItsEventRace()
        {
            OpenSecondCup();
            StartMap();
            // With the second cup open, the banner still shows on the first cup.
            Assert.Contains("\"Chinese New Year\"  (Canvas/SpecialEvents/ChineseNewYear/Banner)", Player.Screen());

            Click("Canvas/SpecialEvents/ChineseNewYear");
            Assert.Contains("\"Chinese New Year\"  (Canvas/WorldMap/RaceSelection/Tracks/Event/Race1/Name)", Player.Screen());

            Click("Canvas/WorldMap/RaceSelection/Tracks/Back", "Canvas/WorldMap/NextCup");
            Player.Run(1f);
            // The banner belongs to the first cup, so moving to the next cup takes it away.
            Assert.Null(Player.Find("Canvas/SpecialEvents/ChineseNewYear"));
        }

        [Fact]
        public void AfterTheEventRaceTheMapStillShowsItsCupsCitiesAndTheBanner()
        {
            StartMap();
            // Opens the event race, picks its track and starts it from car selection.
            Click("Canvas/SpecialEvents/ChineseNewYear", "Canvas/WorldMap/RaceSelection/Tracks/Event/Race1", "Canvas/WorldMap/RaceSelection/Tracks/Next", "Canvas/WorldMap/RaceSelection/CarSelection/Race");
            Relaunch();
            StartMap();
            string screen = Player.Screen();
            // After the event race and a relaunch, the tutorial city and the banner are both drawn
            // again.
            Assert.Contains("[button] Canvas/WorldMap/Cups/Content/01_california/city_tutorial/city_button_select", screen);
            Assert.Contains("\"Chinese New Year\"  (Canvas/SpecialEvents/ChineseNewYear/Banner)", screen);
        }

        [Fact]
        public void TheStartPromoServedFromTheDataFolderShowsItsBannerOnceAndOpensItsLink()
        {
            // Two promos are served: one tied to the "start" event with a link, and one for
            // "city_9" without a link.
            ServePromo("{\"PromoDatas\":[{\"Image\":\"spring.png\",\"Link\":\"https://example.org/spring\",\"Event\":\"start\"},{\"Image\":\"city.png\",\"Event\":\"city_9\"}]}");
            StartMap();
            RawImage banner = Player.Find("Canvas/Promo").GetComponent<RawImage>();
            // The image loads outside the frame loop, so the loop sleeps 10 ms between frames for
            // up to 200 frames, about two seconds. If the image never arrives, the width check
            // fails on a null texture.
            for (int frames = 0; banner.texture == null && frames < 200; frames++)
            {
                System.Threading.Thread.Sleep(10);
                Player.Frame();
            }
            Assert.Equal(256, banner.texture.width);
            Click("Canvas/Promo/Banner");
            Assert.Contains("[Application] Open URL: https://example.org/spring", Player.Log);
            // Following the link closes the whole promo, including its Close button.
            Assert.Null(Player.Find("Canvas/Promo/Close"));

            Relaunch();
            StartMap();
            // After a relaunch the image isn't requested again and no banner shows, so the start
            // promo appears only once.
            Assert.DoesNotContain(Player.Log, l => l.Contains("spring.png"));
            Assert.Null(Player.Find("Canvas/Promo/Banner"));
        }

        [Fact]
        public void FacebookLogsInAndOutFromTheOptionsAndTheRacePanelShowsFriendsTimesOnlyWhileIn()
        {
            StartMap();
            Click("Canvas/OptionsButton", "Canvas/Options/FacebookConnect");
            Assert.True(FacebookManager.Instance.IsLoggedIn);
            Assert.NotNull(Player.Find("Canvas/Options/FacebookDisconnect"));

            // The event banner opens race selection, where Friends asks for friends' times while
            // logged in.
            Click("Canvas/Options/Back", "Canvas/SpecialEvents/ChineseNewYear", "Canvas/WorldMap/RaceSelection/Friends");
            Assert.Contains("\"Friends' times\"  (Canvas/WorldMap/RaceSelection/FriendsTimes)", Player.Screen());

            // The first click hides the times panel again before the options are reopened to log
            // out.
            Click("Canvas/WorldMap/RaceSelection/Friends", "Canvas/OptionsButton", "Canvas/Options/FacebookDisconnect");
            Assert.False(FacebookManager.Instance.IsLoggedIn);
            Assert.NotNull(Player.Find("Canvas/Options/FacebookConnect"));
            Click("Canvas/Options/Back", "Canvas/WorldMap/RaceSelection/Friends");
            // Logged out, the same Friends button no longer shows the panel.
            Assert.Null(Player.Find("Canvas/WorldMap/RaceSelection/FriendsTimes"));
        }

        #endregion

        [Fact]
        public void TheSecretBarShowsOnlyTheUnlockedExtrasInTheirSavedState()
        {
            // The classic tune is both unlocked and switched on before the map loads.
            UserProfilePersistence.Instance.SetClassicTuneUnlocked(true);
            UserProfilePersistence.Instance.SetClassicTuneOn(true);
            UserProfilePersistence.Instance.SaveCurrent();
            StartMap();
            Click("Canvas/OptionsButton");

            string screen = Player.Screen();
            // Only the On button of the unlocked extra shows, matching its saved state.
            Assert.Contains("[button] Canvas/Options/Secret/ClassicTune/On", screen);
            Assert.DoesNotContain("Canvas/Options/Secret/ClassicTune/Off", screen);
            // RetroMode was never unlocked, so no control for it appears.
            Assert.DoesNotContain("RetroMode", screen);
        }

        [Fact]
        public void ChoosingTheStartingLanguageAgainLeavesThePlainBackWhichStaysOnTheMap()
        {
            StartMap();
            Click("Canvas/OptionsButton", "Canvas/Options/Language", "Canvas/LanguageMenu/French");
            // A language other than the starting one swaps Back for BackToTitle.
            Assert.NotNull(Player.Find("Canvas/LanguageMenu/BackToTitle"));
            Assert.Null(Player.Find("Canvas/LanguageMenu/Back"));

            // Picking English again, the language the test started in, restores the plain Back,
            // which closes the menu and stays on the map.
            Click("Canvas/LanguageMenu/English", "Canvas/LanguageMenu/Back");
            Assert.Equal("map", Application.loadedLevelName);
            Assert.NotNull(Player.Find("Canvas/Options/Title"));
            Assert.Equal("en", TextLocalization.CurrentLanguage);
        }

        [Fact]
        public void EffectsLeftOffPlayNoSoundFromTheStart()
        {
            UserProfilePersistence.Instance.SetSFX(false);
            UserProfilePersistence.Instance.SaveCurrent();
            StartMap();
            // The popup shown at the start is there, yet no play call is logged.
            Assert.NotNull(Player.Find("Canvas/Modal/Popup/Ok"));
            Assert.DoesNotContain(Player.Log, l => l.StartsWith("[DoctorAudio] Play"));
        }

        [Fact]
        public void AKeyALanguageLacksReadsAsInEnglish()
        {
            TextLocalization.SelectLanguage("fr");
            // French lacks cruiser_name and falls back to the English text, while options_language
            // has its own French text.
            Assert.Equal("Cruiser", TextLocalization.Localize("cruiser_name"));
            Assert.Equal("Langue", TextLocalization.Localize("options_language"));
            // A key that no language has comes back as the key itself.
            Assert.Equal("no_such_key", TextLocalization.Localize("no_such_key"));
            // English is selected again so the French choice doesn't carry into later tests.
            TextLocalization.SelectLanguage("en");
        }

        [Fact]
        public void AStartOfAFullGameRaceIsRefusedUntilBoughtAsAreUnreachedRacesUnknownScenesAndTypes()
        {
            // Niteroi belongs to the full game, which isn't bought.
            Assert.Contains("not bought", Assert.Throws<System.ArgumentException>(() => Launcher.Start("niteroi_01")).Message);
            // The second San Francisco race hasn't been reached.
            Assert.Contains("not reached", Assert.Throws<System.ArgumentException>(() => Launcher.Start("san_francisco_02")).Message);
            // An unknown scene name is refused.
            Assert.Throws<System.ArgumentException>(() => Launcher.Start("sequoia_01"));
            // A known scene with an unknown type name is refused.
            Assert.Throws<System.ArgumentException>(() => Launcher.Start("title", "NoSuchType"));
            // No refused start loads a scene, so the level name stays empty.
            Assert.Equal(string.Empty, Application.loadedLevelName);

            // Once the game is unlocked and the race is in the profile, the same start loads the
            // scene.
            UserProfilePersistence.Instance.SetUnlockedFullGame(true, UserProfile.UnlockMode.MobileUnlock);
            UserProfilePersistence.Instance.AddPlayerRaceToUserProfile(new PlayerRace(GameItemContainer.Instance.GetGameItem<Race>("niteroi_01")), true);
            Launcher.Start("niteroi_01");
            Assert.Equal("niteroi_01", Application.loadedLevelName);
        }

        [Fact]
        public void ResetDataErasesTheProgressAndGoesBackToTheTitle()
        {
            // OpenSecondCup first gives the profile a second cup and 120 tokens to erase.
            OpenSecondCup();
            StartMap();
            Click("Canvas/OptionsButton", "Canvas/Options/ResetData");
            // The one second lets the reset finish and the title scene load.
            Player.Run(1f);

            Assert.Equal("title", Application.loadedLevelName);
            // The saved copy no longer lists the second cup, and its token count is back to 0.
            Assert.DoesNotContain("02_brazil", DeviceCopy().Cups.Select(c => c.BaseGameItemId));
            Assert.Equal(0, DeviceCopy().NumberOfTokens);
        }
    }
}
