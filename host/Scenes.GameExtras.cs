using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        private const string c_tutorialRace = "tutorial";

        /// <summary>The race's extras (the easter egg heart, the co-driver, the tutorial's hints), before the application wakes.</summary>
        private static void GameExtras(GameObject p_app)
        {
            Transform ui = GameObject.Find("IngameUI").transform;
            GameObject heart = Hidden(Add("EasterEggHeart", ui, typeof(Button), typeof(LoadingAssist), typeof(UINavControl)));
            heart.GetComponent<Button>().onClick.AddListener(() => heart.GetComponent<LoadingAssist>().LoadBarryEasterEgg(0f));
            // The pad reaches the heart from the pause menu, in a row below its buttons.
            UINavContext pause = ui.Find(UIManager.ViewPath.Pause).GetComponent<UINavContext>();
            ((UINavControlGrid)typeof(UINavContext).GetField("m_controlGrid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pause)).AddRow(new List<UINavControl> { heart.GetComponent<UINavControl>() });

            // The co-driver, in the right bubble, cheers the overtakes and the lead; the driver says the rest.
            SpeechController speech = p_app.AddComponent<SpeechController>();
            Player.Fill(speech);
            Wire(speech, "m_rightSpeechKeys", GameItemContainer.Instance.GetItemsOfType<CarModel>()
                .SelectMany(c => new[] { "overtake1", "overtake2", "overtake3", "first_place" }.Select(l => "speech_" + c.ItemId + "_" + l)).ToList());

            // The pause menu's and the confirmation's buttons and toggles make their sounds.
            foreach (Transform menu in new[] { ui.Find(UIManager.ViewPath.Pause), ui.Find(UIManager.ViewPath.Confirmation) })
            {
                foreach (Button button in menu.GetComponentsInChildren<Button>(true))
                {
                    DoctorAudioPlayer sound = button.gameObject.AddComponent<DoctorAudioPlayer>();
                    button.onClick.AddListener(() => sound.Play("sfx_ui_buttonselect"));
                }
                foreach (Toggle toggle in menu.GetComponentsInChildren<Toggle>(true))
                {
                    toggle.onValueChanged.AddListener(toggle.gameObject.AddComponent<DoctorAudioPlayer>().PlayToggleSound);
                }
            }

            if (Application.loadedLevelName == c_tutorialRace)
            {
                TutorialTriggers(p_app, ui);
            }
        }

        /// <summary>The tutorial is one lap: a hint early on, and the tank dropped low halfway, with enough left to finish.</summary>
        private static void TutorialTriggers(GameObject p_app, Transform p_ui)
        {
            GameObject hint = Hidden(MenuLabel("TutorialHint", p_ui, "tutorial_hint").gameObject);
            Trigger(Add("hint_in_call", p_ui, typeof(EventTrigger)).GetComponent<EventTrigger>(), () => hint.SetActive(true));
            Trigger(Add("hint_out_call", p_ui, typeof(EventTrigger)).GetComponent<EventTrigger>(), () => hint.SetActive(false));
            TutorialCollisionDetector detector = TutorialTrigger(p_app, 0.1f).AddComponent<TutorialCollisionDetector>();
            Wire(detector, "m_animationCallIn", "hint_in_call");
            Wire(detector, "m_animationCallOut", "hint_out_call");
            Wire(detector, "m_timeToCallOut", 4f);
            Wire(detector, "m_callOnce", true);
            TutorialTrigger(p_app, 0.7f).AddComponent<TutorialForceFuelLow>();
            p_app.GetComponent<RaceDataManager>().Data.PropData.Sort((a, b) => a.SplinePercentage.CompareTo(b.SplinePercentage));
        }

        /// <summary>A hidden prop across the road at that place on the lap; its components are added while it sleeps.</summary>
        private static GameObject TutorialTrigger(GameObject p_app, float p_place)
        {
            GameObject prop = Hidden(Add("TutorialTrigger", p_app.transform, typeof(BoxCollider)));
            prop.GetComponent<BoxCollider>().isTrigger = true;
            prop.GetComponent<BoxCollider>().size = new Vector3(c_trackHalfWidth * 4f, 1f, 1f);
            p_app.GetComponent<RaceDataManager>().Data.PropData.Add(new PropData { Prefab = prop, SplinePercentage = p_place });
            return prop;
        }
    }
}
