/*
 * Play-through tests of race extras: the heart button on San Francisco, the co-driver's
 * out-of-nitro line and the speech option, the click sound, and the tutorial hint and fuel drop.
 * Two components are also tested when built by hand: CallManager and TutorialCollisionDetector.
 * Races are started with Launcher.Start and moved on with Player.Run, in seconds, or with
 * Player.Frame. The screen is read as text: a quoted label followed by two spaces and its path, or
 * "[button]" and a path.
 */
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The easter egg heart, the co-driver's speech and the menus' sounds, the tutorial race.</summary>
    public class RaceExtrasJobTests : GameTest
    {
        /// <summary>
        /// The exact screen line of the speech bubble: the quoted text, two spaces, then its path.
        /// </summary>
        private const string c_outOfNitros = "\"No nitro left!\"  (IngameUI/Speech/Left/Text)";

        /// <summary>The race from the grid to just after the start.</summary>
        private static void StartRace(string p_race)
        {
            Launcher.Start(p_race);
            // Six seconds gets past the countdown.
            Player.Run(6f);
        }

        [Fact]
        public void TheHeartOnSanFranciscoLeadsToTheCardViewer()
        {
            Launcher.Start("san_francisco_01");
            Player.Run(1f);
            Assert.Contains("[button] IngameUI/EasterEggHeart", Player.Screen());

            Assert.True(Player.Click("IngameUI/EasterEggHeart"));
            Player.Run(1f);
            Assert.Equal("easter_egg", Application.loadedLevelName);
            Assert.Contains("CARD 1 OF 3", Player.Screen());
        }

        [Fact]
        public void TheHeartStaysHiddenOnOtherRaces()
        {
            Launcher.Start("tutorial");
            Player.Run(1f);
            Assert.True(RRApplication.Instance.Initialized);
            Assert.DoesNotContain("EasterEggHeart", Player.Screen());
        }

        [Fact]
        public void TheCoDriverSpeaksWhenTheNitroIsSpentAndThePauseMenuClicks()
        {
            StartRace("san_francisco_01");
            Player.Hold("UpArrow");
            // Uses up every remaining nitro with 5 s between presses. The line must not show until
            // a press is made with none left.
            for (int i = RRApplication.Instance.Game.PlayerCar.PropertyManager.RemainingNitroUses; i > 0; i--)
            {
                Player.Click("IngameUI/HUD/Nitro");
                Player.Run(5f);
            }
            Assert.DoesNotContain(c_outOfNitros, Player.Screen());
            Player.Click("IngameUI/HUD/Nitro");
            // The line shows one frame after the empty press and is gone within 3.1 s.
            Player.Frame();
            Assert.Contains(c_outOfNitros, Player.Screen());
            Player.Run(3.1f);
            Assert.DoesNotContain(c_outOfNitros, Player.Screen());

            Player.Release("UpArrow");
            Player.Press("Pause");
            Player.Click("IngameUI/Pause/Resume");
            // Clicking Resume plays the button sound.
            Assert.Contains("[DoctorAudio] Play sfx_ui_buttonselect", Player.Log);
        }

        [Fact]
        public void ALineIsSaidOnceAndNeverWithTheSpeechOptionOff()
        {
            Launcher.Start("san_francisco_01");
            Player.Run(4.5f);
            // With speech off, the press shows no speech line. Turned back on, the same press
            // shows the out-of-nitro line.
            UserProfilePersistence.Instance.SetSpeech(false);
            Player.Click("IngameUI/HUD/Nitro");
            Assert.DoesNotContain("speech_", Player.Screen());

            UserProfilePersistence.Instance.SetSpeech(true);
            Player.Click("IngameUI/HUD/Nitro");
            Assert.Contains(c_outOfNitros, Player.Screen());
            Player.Run(5f);
            // Even forced to 0 uses, a further press shows nothing, because this line has already
            // been said once.
            RRApplication.Instance.Game.PlayerCar.PropertyManager.RemainingNitroUses = 0;
            Player.Click("IngameUI/HUD/Nitro");
            Assert.DoesNotContain("speech_", Player.Screen());
        }

        [Fact]
        public void TheTutorialShowsItsHintThenDropsTheFuelLowWithEnoughLeftToFinish()
        {
            StartRace("tutorial");
            Player.Hold("UpArrow");
            Player.Run(7.5f);
            Assert.Contains("\"HITTING A CAR COSTS FUEL\"  (IngameUI/TutorialHint)", Player.Screen());
            Player.Run(4f);
            Assert.DoesNotContain("HITTING A CAR", Player.Screen());
            // At this point the tank is still above 70%. It later falls to 15–20% and still has
            // fuel left at the results.
            Assert.True(RRApplication.Instance.Game.PlayerCar.FuelTank.FuelLevelNormalized > 0.7f);

            Player.Run(6f);
            Assert.InRange(RRApplication.Instance.Game.PlayerCar.FuelTank.FuelLevelNormalized, 0.15f, 0.2f);
            Player.Run(5f);
            Assert.Contains("[button] IngameUI/ResultsAndRewards/Map", Player.Screen());
            Assert.True(RRApplication.Instance.Game.PlayerCar.FuelTank.FuelLevelNormalized > 0f);
        }

        [Fact]
        public void CallManagerFiresOnlyNamedCallsByClickAndSubmit()
        {
            // Builds "hint_call" and "hint" under one root, each with a click entry and a submit
            // entry that both count into calls.
            GameObject ui = new GameObject("UI");
            int calls = 0;
            foreach (string name in new[] { "hint_call", "hint" })
            {
                EventTrigger trigger = new GameObject(name, typeof(EventTrigger)).GetComponent<EventTrigger>();
                trigger.transform.SetParent(ui.transform, false);
                foreach (EventTriggerType type in new[] { EventTriggerType.PointerClick, EventTriggerType.Submit })
                {
                    EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
                    entry.callback.AddListener(e => calls++);
                    trigger.triggers.Add(entry);
                }
            }
            // "hint_call" is deactivated before the manager is made, yet calling it below still
            // fires both its entries: 2 calls.
            ui.transform.Find("hint_call").gameObject.SetActive(false);
            CallManager manager = new CallManager(ui);

            // Neither a call to "hint" nor an unknown name fires anything.
            manager.Call("hint");
            manager.Call("unknown_call");
            Assert.Equal(0, calls);
            manager.Call("hint_call");
            Assert.Equal(2, calls);
        }

        [Fact]
        public void ACollisionDetectorWithNoCallsRemovesItself()
        {
            GameObject trigger = new GameObject("Trigger");
            // A detector given no calls is gone from its object after one frame.
            Player.Fill(trigger.AddComponent<TutorialCollisionDetector>());
            Player.Frame();
            Assert.Null(trigger.GetComponent<TutorialCollisionDetector>());
        }
    }
}
