// The engine stand-in's handle for the host and the tests: scenes, frames, keys and pad buttons, clicks, the screen as text, scene data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine.StandIn
{
    public static class Player
    {
        /// <summary>Registers the builder that creates a scene's root objects when the scene is loaded.</summary>
        public static void Register(string p_scene, Action p_builder)
        {
            Engine.s_scenes[p_scene] = p_builder;
        }

        public static void Start(string p_scene)
        {
            Engine.LoadSceneNow(p_scene);
        }

        public static void Frame()
        {
            InputState.BeginFrame();
            Engine.Frame();
        }

        /// <summary>Runs frames for that many seconds (at least one frame).</summary>
        public static void Run(float p_seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(p_seconds / Time.FrameLength));
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>Holds a key by its KeyCode name ("Return", "Escape") or a pad button by "pad:" and its name ("pad:Action1").</summary>
        public static void Hold(string p_name)
        {
            InputState.Hold(p_name);
        }

        public static void Release(string p_name)
        {
            InputState.Release(p_name);
        }

        /// <summary>Holds for the seconds given (one frame when none), then releases and runs one more frame.</summary>
        public static void Press(string p_name, float p_seconds = 0f)
        {
            Hold(p_name);
            Run(p_seconds);
            Release(p_name);
            Frame();
        }

        /// <summary>The active object at a path from a root ("Canvas/Menu/Start"), or null.</summary>
        public static GameObject Find(string p_path)
        {
            string[] parts = p_path.Trim('/').Split('/');
            foreach (GameObject root in Engine.Roots().Where(r => r.activeInHierarchy && r.name == parts[0]))
            {
                Transform found = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        /// <summary>Clicks the active object at the path, as a pointer click does; false when there is none.</summary>
        public static bool Click(string p_path)
        {
            GameObject target = Find(p_path);
            if (target == null)
            {
                return false;
            }
            foreach (Component component in target.m_components.ToArray())
            {
                if (component is EventSystems.IPointerClickHandler handler && ((Behaviour)component).isActiveAndEnabled)
                {
                    handler.OnPointerClick(new EventSystems.PointerEventData(Object.FindObjectOfType<EventSystems.EventSystem>()));
                }
            }
            return true;
        }

        /// <summary>What the player sees: the scene's name, then the active texts, buttons and toggles, in hierarchy order.</summary>
        public static string Screen()
        {
            StringBuilder screen = new StringBuilder("== " + Application.loadedLevelName + " ==\n");
            foreach (GameObject go in Engine.HierarchyOrder().Where(g => g.activeInHierarchy))
            {
                foreach (Component component in go.m_components.Where(c => c is IShownOnScreen && (!(c is Behaviour b) || b.enabled)))
                {
                    string line = ((IShownOnScreen)component).ScreenLine(PathOf(go));
                    if (line != null)
                    {
                        screen.AppendLine(line);
                    }
                }
            }
            return screen.ToString();
        }

        internal static string PathOf(GameObject p_gameObject)
        {
            Transform parent = p_gameObject.transform.parent;
            return parent == null ? p_gameObject.name : PathOf(parent.gameObject) + "/" + p_gameObject.name;
        }

        /// <summary>The log so far, one entry a message, warnings and errors marked.</summary>
        public static IReadOnlyList<string> Log
        {
            get { return Debug.s_lines; }
        }

        /// <summary>Tilts the device sideways: the sideways part of gravity, from -1 to 1 (0 lies flat).</summary>
        public static void Tilt(float p_sideways)
        {
            p_sideways = Mathf.Clamp(p_sideways, -1f, 1f);
            Input.acceleration = new Vector3(p_sideways, 0f, -(float)Math.Sqrt(1f - p_sideways * p_sideways));
        }

        /// <summary>The app is suspended (true) or resumed (false).</summary>
        public static void Pause(bool p_paused)
        {
            Engine.Broadcast("OnApplicationPause", p_paused);
        }

        /// <summary>The game has quit (the host's quit or the game's own Application.Quit).</summary>
        public static bool HasQuit { get; private set; }

        public static void Quit()
        {
            if (HasQuit)
            {
                return;
            }
            HasQuit = true;
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Forgets every object, scene, key, attached pad, tilt, log line, stored preference read and social sign-in, and restarts the clock.</summary>
        public static void Reset()
        {
            InControl.InputManager.Reset();
            Engine.Reset();
            HasQuit = false;
            Time.Reset();
            PlayerPrefs.Reset();
            InputState.Reset();
            Tilt(0f);
            Social.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
            Facebook.Unity.FB.Reset();
            VoxelBusters.NativePlugins.Billing.Reset();
            Branevia.DoctorAudio.DoctorAudio.Reset();
            Debug.s_lines.Clear();
            Random.seed = 0;
        }

        #region Scene data

        /// <summary>
        /// Gives every null serialized reference of the component a blank placeholder, recursively and once per
        /// object, as a scene whose references all point at empty objects would load. The component's own fields
        /// get a placeholder each; the placeholders' fields share one of each type, so that filling ends.
        /// </summary>
        public static void Fill(Component p_component)
        {
            Dictionary<Type, Component> shared = new Dictionary<Type, Component> { [p_component.GetType()] = p_component };
            FillObject(p_component, p_component.gameObject, new HashSet<object>(), shared, true);
        }

        private static void FillObject(object p_target, GameObject p_owner, HashSet<object> p_visited, Dictionary<Type, Component> p_shared, bool p_own)
        {
            if (!p_visited.Add(p_target))
            {
                return;
            }
            foreach (FieldInfo field in SerializedFields.Fields(p_target.GetType()))
            {
                object value = field.GetValue(p_target);
                if (value == null)
                {
                    value = Placeholder(field.FieldType, field.Name, p_owner, p_visited, p_shared, p_own);
                    if (value != null)
                    {
                        field.SetValue(p_target, value);
                    }
                }
                else if (value is IList list && !(value is Array array && array.GetType().GetElementType().IsPrimitive))
                {
                    foreach (object item in list)
                    {
                        FillNested(item, p_owner, p_visited, p_shared, p_own);
                    }
                }
                else
                {
                    FillNested(value, p_owner, p_visited, p_shared, p_own);
                }
            }
        }

        private static void FillNested(object p_value, GameObject p_owner, HashSet<object> p_visited, Dictionary<Type, Component> p_shared, bool p_own)
        {
            if (p_value != null && !(p_value is Object) && !p_value.GetType().IsValueType && p_value.GetType().IsSerializable && !(p_value is string))
            {
                FillObject(p_value, p_owner, p_visited, p_shared, p_own);
            }
        }

        private static object Placeholder(Type p_type, string p_name, GameObject p_owner, HashSet<object> p_visited, Dictionary<Type, Component> p_shared, bool p_own)
        {
            if (p_type == typeof(string))
            {
                return string.Empty;
            }
            if (p_type.IsArray)
            {
                return Array.CreateInstance(p_type.GetElementType(), 0);
            }
            if (p_type.IsAbstract || p_type.IsInterface)
            {
                return null;
            }
            if (p_type == typeof(GameObject) || typeof(Component).IsAssignableFrom(p_type))
            {
                Component known = p_shared.Values.FirstOrDefault(c => p_type.IsInstanceOfType(c));
                if (!p_own && known != null)
                {
                    return known;
                }
                GameObject go = new GameObject(p_name);
                go.transform.SetParent(p_owner.transform, false);
                if (p_type == typeof(GameObject))
                {
                    return go;
                }
                Component component = p_type == typeof(Transform) ? go.transform : go.AddComponent(p_type);
                foreach (Component part in go.m_components.ToArray())
                {
                    if (!p_shared.ContainsKey(part.GetType()))
                    {
                        p_shared[part.GetType()] = part;
                    }
                }
                foreach (Component part in go.m_components.ToArray())
                {
                    FillObject(part, go, p_visited, p_shared, false);
                }
                return component;
            }
            if (typeof(IList).IsAssignableFrom(p_type) || (p_type.IsSerializable && !p_type.IsValueType && p_type.GetConstructor(Type.EmptyTypes) != null))
            {
                object value = Activator.CreateInstance(p_type);
                FillNested(value, p_owner, p_visited, p_shared, p_own);
                return value;
            }
            return null;
        }

        #endregion
    }
}
