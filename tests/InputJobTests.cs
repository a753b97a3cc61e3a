/*
 * Exercises input selection in a race. The controls screen opened from the pause menu lists eight
 * schemes. Picking one by pad or click saves it in the profile and turns it on in the input
 * handler, and picking the scheme already in use closes the screen. Other tests switch schemes
 * directly on the handler and check which source each one reads for its axes: the HUD accelerator,
 * keys, pad buttons or the host's tilt command. A last test checks that the image toggler fires
 * whichever of its two triggers is active.
 */
using System.Collections.Generic;
using Branevia.HorizonChase.UINavigation.UIAction;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The input type choice on the race's controls screen, the schemes the race reads, and the pad's helpers.</summary>
    public class InputJobTests : GameTest
    {
        private const string c_schemes = "IngameUI/Controls/InputSelection/Schemes/Content/";

        /// <summary>The race after its countdown, paused, with the controls screen opened from the pause menu.</summary>
        private static void OpenControls(bool p_start = true)
        {
            // The 5.2 s run covers the race countdown before the pause key is pressed; with
            // p_start false the race is taken to be paused already, so only the Controls button is
            // clicked.
            if (p_start)
            {
                Launcher.Start("game");
                Player.Run(5.2f);
                Player.Press("Pause");
            }
            Assert.True(Player.Click("IngameUI/Pause/Controls"));
            Player.Run(0.6f);
        }

        private static void Nav(string p_input)
        {
            Player.Press(p_input);
            Player.Run(0.5f);
        }

        /// <summary>
        /// Distance covered by the player's car, used to tell whether an input moved it.
        /// </summary>
        private static float Travelled()
        {
            return RRApplication.Instance.Game.PlayerCar.CurrentTravelled;
        }

        [Fact]
        public void ThePadPicksTheControllerOnTheControlsScreenAndThenThePadNotTheKeysDrivesTheCar()
        {
            OpenControls();
            string screen = Player.Screen();
            Assert.Contains("[x] " + c_schemes + "Classic1", screen);
            Assert.Contains("\"X\"  (" + c_schemes + "Controller/PadButtons/IconX/X)", screen);
            Assert.DoesNotContain("IconX/Circle", screen);
            Assert.DoesNotContain("Remote", screen);

            // DPadLeft moves the focus from Classic1 to Controller and Action1 picks it. The first
            // Action1 keeps the screen open; the second, on the scheme now in use, closes it.
            Nav("pad:DPadLeft");
            Nav("pad:Action1");
            Assert.Contains("[x] " + c_schemes + "Controller", Player.Screen());
            Assert.DoesNotContain("[button] IngameUI/HUD/Nitro", Player.Screen());
            Nav("pad:Action1");
            Assert.DoesNotContain("InputSelection", Player.Screen());
            Player.Click("IngameUI/Pause/Resume");

            float travelled = Travelled();
            // Under the Controller scheme the arrow key leaves the car where it was while the pad
            // button moves it. The choice is stored in the user_profile pref as the enum's integer
            // value.
            Player.Press("UpArrow", 2f);
            Assert.Equal(travelled, Travelled());
            Player.Press("pad:Action1", 2f);
            Assert.True(Travelled() > travelled);
            Assert.Contains("\"InputType\":" + (int)EInputType.Controller, PlayerPrefs.GetString("user_profile"));
        }

        [Fact]
        public void TheScreenKeepsTheShownSchemesOneListenerEachAndTheSchemeInUseClosesIt()
        {
            OpenControls();
            RectTransform content = (RectTransform)Player.Find(c_schemes).transform;
            // There are eight schemes, and the content width is 400 plus 550 per scheme: 400 +
            // 4400 = 4800.
            Assert.Equal(8, content.childCount);
            Assert.Equal(400f + 550f * 8, content.sizeDelta.x);

            Player.Click(c_schemes + "Tilt1");
            Assert.True(RRApplication.Instance.Input.EnableCameraTilt);
            Player.Click("IngameUI/Controls/Back");
            OpenControls(false);
            Assert.Contains("[x] " + c_schemes + "Tilt1", Player.Screen());
            // Reopening the screen scrolls the content to the saved scheme: its offset is -550
            // times that scheme's enum value.
            Assert.Equal(-550f * (int)EInputType.Tilt1, content.anchoredPosition.x);

            Player.Click(c_schemes + "Classic2");
            Assert.Equal(EInputType.Classic2, UserProfilePersistence.Instance.GetInputType());
            Assert.False(RRApplication.Instance.Input.EnableCameraTilt);
            Assert.Contains("[x] " + c_schemes + "Classic2", Player.Screen());
            // A second click on Classic2, now the scheme in use, closes the screen.
            Player.Click(c_schemes + "Classic2");
            Assert.DoesNotContain("InputSelection", Player.Screen());
            Assert.True(Player.Click("IngameUI/Pause/Resume"));
        }

        [Fact]
        public void TheSchemeChosenInARaceStartedDirectlyStaysAfterQuittingToTheMap()
        {
            OpenControls();
            Player.Click(c_schemes + "Tilt1");
            Player.Click("IngameUI/Controls/Back");
            Player.Click("IngameUI/Pause/Quit");
            Player.Click("IngameUI/Confirmation/Yes");
            Player.Run(2f);
            Assert.Equal("map", Application.loadedLevelName);
            Assert.Contains("\"InputType\":" + (int)EInputType.Tilt1, PlayerPrefs.GetString("user_profile"));
        }

        [Fact]
        public void TheHostsTiltSteersATiltSchemeRace()
        {
            Launcher.Start("game");
            Player.Run(5.2f);
            RRApplication.Instance.Input.EnableInputType(EInputType.Tilt1);
            Assert.Equal(0f, RRApplication.Instance.Input.GetHorizontalAxis());
            // Feeds the host the command "tilt 0.4", which comes out as a full -1 on the
            // horizontal axis, compared to 3 decimals.
            Program.Run(new System.IO.StringReader("tilt 0.4\n"), System.IO.TextWriter.Null);
            Assert.Equal(-1f, RRApplication.Instance.Input.GetHorizontalAxis(), 3);
        }

        [Fact]
        public void ClassicWaitsForThePedalAutoAccelerateDrivesUntilItBrakesAndTheControllerReadsOnlyThePad()
        {
            Launcher.Start("game");
            Player.Run(5.2f);
            InputHandler input = RRApplication.Instance.Input;
            HudView hud = Player.Find("IngameUI/HUD").GetComponent<HudView>();

            // Classic1 reads 0 until the HUD accelerator is pressed, and that press also leaves
            // the handler component disabled.
            input.EnableInputType(EInputType.Classic1);
            Assert.Equal(0f, input.GetVerticalAxis());
            hud.OnAcceleratorPress(true);
            Assert.Equal(1f, input.GetVerticalAxis());
            Assert.False(input.enabled);

            // AutoAccelerate2 drives at 1 without any press, and the same HUD press brakes it to
            // 0.
            input.EnableInputType(EInputType.AutoAccelerate2);
            Assert.Equal(1f, input.GetVerticalAxis());
            hud.OnAcceleratorPress(true);
            Assert.Equal(0f, input.GetVerticalAxis());

            // Under Controller the held arrow key is ignored while the pad's d-pad steers; only
            // the right trigger accelerates, and the handler is enabled again.
            input.EnableInputType(EInputType.Controller);
            Player.Hold("UpArrow");
            Player.Hold("pad:DPadLeft");
            Player.Frame();
            Assert.Equal(0f, input.GetVerticalAxis());
            Assert.Equal(-1f, input.GetHorizontalAxis());
            Player.Hold("pad:RightTrigger");
            Player.Frame();
            Assert.Equal(1f, input.GetVerticalAxis());
            Assert.True(input.enabled);
        }

        [Fact]
        public void TheImageTogglerFiresTheTriggerOfTheSwitchShown()
        {
            List<string> fired = new List<string>();
            GameObject toggler = new GameObject("Switch");
            toggler.SetActive(false);
            UINavControlImgToggler control = toggler.AddComponent<UINavControlImgToggler>();
            EventTrigger on = Trigger("On", toggler, fired);
            EventTrigger off = Trigger("Off", toggler, fired);
            off.gameObject.SetActive(false);
            // The trigger fields are private, so reflection wires them in while the object is
            // still inactive, before it is activated.
            typeof(UINavControlImgToggler).GetField("m_onTrigger", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(control, on);
            typeof(UINavControlImgToggler).GetField("m_offTrigger", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(control, off);
            toggler.SetActive(true);
            // With On active the confirm fires On; after swapping which child is active, the same
            // confirm fires Off.
            Assert.True(control.ExecuteNavConfirm(null));
            on.gameObject.SetActive(false);
            off.gameObject.SetActive(true);
            control.ExecuteNavConfirm(null);
            Assert.Equal(new[] { "On", "Off" }, fired);
        }

        private static EventTrigger Trigger(string p_name, GameObject p_parent, List<string> p_fired)
        {
            EventTrigger trigger = new GameObject(p_name, typeof(EventTrigger)).GetComponent<EventTrigger>();
            trigger.transform.SetParent(p_parent.transform, false);
            // A single entry whose callback records the trigger's name in the shared list.
            trigger.triggers.Add(new EventTrigger.Entry());
            trigger.triggers[0].callback.AddListener(p_data => p_fired.Add(p_name));
            return trigger;
        }
    }
}
