using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Branevia.HorizonChase.UINavigation.UIAction;
using com.branevia.retroracers.model.item.game.race;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The builders of the game's scenes: each creates the scene's root objects with the game's components.</summary>
    public static partial class Scenes
    {
        private static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>
        {
            { "title", Title },
            { "loading", Loading },
            { "congratulations", Congratulations },
            { "obb_check", ObbCheck },
            { "easter_egg", EasterEgg },
            { "map", Map },
            { "game", FirstRace },
        };

        public static void Register()
        {
            foreach (KeyValuePair<string, Action> scene in s_builders)
            {
                Player.Register(scene.Key, Builder(scene.Key));
            }
            foreach (Race race in GameItemContainer.Instance.GetItemsOfType<Race>())
            {
                Player.Register(race.ItemId, Builder(race.ItemId));
            }
        }

        /// <summary>The scene's builder, a race's by its id, then its nav controls' highlights; null for a scene the game has not built.</summary>
        public static Action Builder(string p_scene)
        {
            Action builder = s_builders.TryGetValue(p_scene, out Action known) ? known : GameItemContainer.Instance.GetGameItem<Race>(p_scene) != null ? Game : null;
            return builder == null ? null : () => { builder(); Highlights(); };
        }

        /// <summary>Each nav control's highlight: a hidden mark under it, shown while it is the selected one and a pad is attached.</summary>
        private static void Highlights()
        {
            FieldInfo highlight = typeof(UINavControl).GetField("m_highlight", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (Transform root in UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).root).Distinct())
            {
                foreach (UINavControl control in root.GetComponentsInChildren<UINavControl>(true))
                {
                    highlight.SetValue(control, Hidden(AddText("Highlight", control.transform, "SELECTED").gameObject));
                }
            }
        }

        /// <summary>An object with the components, under the parent, its scene references filled with placeholders.</summary>
        private static GameObject Add(string p_name, Transform p_parent, params Type[] p_components)
        {
            GameObject go = new GameObject(p_name, p_components);
            go.transform.SetParent(p_parent, false);
            foreach (Component component in go.GetComponents<Component>())
            {
                Player.Fill(component);
            }
            return go;
        }

        /// <summary>Sets a serialized field, as the scene's data does.</summary>
        private static void Wire(object p_target, string p_field, object p_value)
        {
            p_target.GetType().GetField(p_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(p_target, p_value);
        }

        private static Text AddText(string p_name, Transform p_parent, string p_text)
        {
            Text text = Add(p_name, p_parent, typeof(Text)).GetComponent<Text>();
            text.text = p_text;
            return text;
        }

        /// <summary>The splash (signing in, loading the profile) that gives way to the title menu with its start button.</summary>
        private static void Title()
        {
            Add("EventSystem", null, typeof(EventSystem));
            Add("Localization", null, typeof(LocalizationInitializer));
            Add("Audio", null, typeof(AudioManager));
            Add("Telemetry", null, typeof(TelemetryManager));
            Add("AppPause", null, typeof(AppPauseChecker));
            Transform canvas = Add("Canvas", null).transform;
            GameObject splash = Add("Splash", canvas);
            AddText("Logo", splash.transform, "BRANEVIA");
            GameObject menu = Add("TitleMenu", canvas);
            AddText("Title", menu.transform, "RETRO RACERS");
            AddText("PressStart", menu.transform, "PRESS START").gameObject.AddComponent<TextLocalize>().key = "press_start";
            GameObject start = Add("Start", menu.transform, typeof(Button), typeof(TitleScreenFunctions), typeof(ControllerPressToStart));
            start.GetComponent<Button>().onClick.AddListener(() => start.GetComponent<TitleScreenFunctions>().LoadMapDelayed(0.5f));
            menu.SetActive(false);
            SplashScreenManager manager = Add("SplashScreen", null, typeof(SplashScreenManager)).GetComponent<SplashScreenManager>();
            manager.DisableList.Add(splash);
            manager.EnableList.Add(menu);
        }

        private static void Loading()
        {
            MenuLabel("Loading", Add("Canvas", null).transform, "loading");
        }
    }
}
