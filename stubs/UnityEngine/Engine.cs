// Part of the engine stand-in: the objects of the running game, their lifecycle messages, frames and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<Object> s_destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly HashSet<Component> s_awoken = new HashSet<Component>();
        private static readonly HashSet<Component> s_live = new HashSet<Component>();
        private static readonly HashSet<Component> s_started = new HashSet<Component>();
        internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        private static readonly List<Action> s_later = new List<Action>();
        private static int s_loading;
        private static string s_pendingScene;
        internal static string s_sceneName = string.Empty;

        internal static void Register(GameObject p_gameObject)
        {
            s_objects.Add(p_gameObject);
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return s_objects.Where(go => !go.m_destroyed && go.transform.parent == null).ToArray();
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return s_objects.Where(go => !go.m_destroyed).ToArray();
        }

        /// <summary>Every live object, roots in creation order, each followed by its children.</summary>
        internal static List<GameObject> HierarchyOrder()
        {
            List<GameObject> order = new List<GameObject>();
            foreach (GameObject root in Roots())
            {
                AddTree(root.transform, order);
            }
            return order;
        }

        private static void AddTree(Transform p_transform, List<GameObject> p_order)
        {
            p_order.Add(p_transform.gameObject);
            foreach (Transform child in p_transform.m_children)
            {
                AddTree(child, p_order);
            }
        }

        #region Messages

        private static MethodInfo Message(Type p_type, string p_name)
        {
            if (!s_messages.TryGetValue((p_type, p_name), out MethodInfo method))
            {
                for (Type t = p_type; method == null && t != null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == p_name && m.GetParameters().Length <= 1);
                }
                s_messages[(p_type, p_name)] = method;
            }
            return method;
        }

        /// <summary>Calls the message if the component has it; an exception is logged, as the engine does, and the frame goes on.</summary>
        internal static object Send(Component p_component, string p_name, object p_argument = null)
        {
            MethodInfo method = Message(p_component.GetType(), p_name);
            if (method == null)
            {
                return null;
            }
            try
            {
                object result = method.Invoke(p_component, method.GetParameters().Length == 1 ? new[] { p_argument } : null);
                // Any message that returns an IEnumerator is started here as a coroutine, and that
                // includes Update and LateUpdate. Unity lets only some messages, Start among them,
                // be coroutines, and it reports an error for an Update that is one.
                if (result is IEnumerator routine && p_component is MonoBehaviour behaviour)
                {
                    behaviour.StartCoroutine(routine);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void ComponentAdded(Component p_component)
        {
            if (s_loading == 0 && p_component.gameObject.activeInHierarchy)
            {
                Wake(p_component);
            }
        }

        private static void Wake(Component p_component)
        {
            if (s_awoken.Add(p_component))
            {
                Send(p_component, "Awake");
            }
            if (p_component is Behaviour behaviour && behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy && s_live.Add(p_component))
            {
                Send(p_component, "OnEnable");
            }
        }

        private static void Sleep(Component p_component)
        {
            if (s_live.Remove(p_component))
            {
                Send(p_component, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject p_gameObject, bool p_becameActive)
        {
            if (s_loading > 0)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            AddTree(p_gameObject.transform, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component component in go.m_components.ToArray())
                {
                    if (p_becameActive && go.activeInHierarchy)
                    {
                        Wake(component);
                    }
                    else if (!p_becameActive)
                    {
                        Sleep(component);
                        Coroutines.StopAll(component);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour p_behaviour)
        {
            if (s_loading > 0 || !s_awoken.Contains(p_behaviour))
            {
                return;
            }
            if (p_behaviour.enabled)
            {
                Wake(p_behaviour);
            }
            else
            {
                Sleep(p_behaviour);
            }
        }

        /// <summary>Sends a message to every enabled component of the active objects.</summary>
        internal static void Broadcast(string p_name, object p_argument = null)
        {
            foreach (Component component in LiveComponents())
            {
                Send(component, p_name, p_argument);
            }
        }

        /// <summary>
        /// Messages go out in hierarchy order: roots in creation order, each object before its
        /// children. Unity promises no order between scripts unless an execution order is set.
        /// </summary>
        private static List<Component> LiveComponents()
        {
            return HierarchyOrder().SelectMany(go => go.m_components).Where(c => s_live.Contains(c) && c).ToList();
        }

        #endregion

        #region Frames

        /// <summary>One frame: a scene load asked for, Start for new scripts, Update, coroutines, LateUpdate, end-of-frame coroutines, destruction.</summary>
        internal static void Frame()
        {
            if (s_pendingScene != null)
            {
                string scene = s_pendingScene;
                s_pendingScene = null;
                LoadSceneNow(scene);
            }
            Time.Advance();
            List<Component> live = LiveComponents();
            foreach (Component component in live.Where(c => s_started.Add(c)))
            {
                Send(component, "Start");
            }
            RunLater();
            Collider.Step();
            foreach (Component component in live.Where(c => s_live.Contains(c) && c))
            {
                Send(component, "Update");
            }
            Coroutines.Step(false);
            foreach (Component component in LiveComponents().Where(s_started.Contains))
            {
                Send(component, "LateUpdate");
            }
            Coroutines.Step(true);
            while (s_destroyQueue.Count > 0)
            {
                Object target = s_destroyQueue[0];
                s_destroyQueue.RemoveAt(0);
                DestroyNow(target);
            }
        }

        /// <summary>Runs the action in the next frame, before Update: an outside library's answer that comes asynchronously.</summary>
        internal static void Later(Action p_action)
        {
            s_later.Add(p_action);
        }

        private static void RunLater()
        {
            List<Action> due = new List<Action>(s_later);
            s_later.Clear();
            foreach (Action action in due)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        #endregion

        #region Destruction and cloning

        internal static void QueueDestroy(Object p_object)
        {
            if (!s_destroyQueue.Contains(p_object))
            {
                s_destroyQueue.Add(p_object);
            }
        }

        internal static void DestroyNow(Object p_object)
        {
            if (!p_object)
            {
                return;
            }
            if (p_object is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                AddTree(go.transform, tree);
                List<Component> components = tree.SelectMany(g => g.m_components).ToList();
                components.ForEach(Sleep);
                components.Where(s_awoken.Contains).ToList().ForEach(c => Send(c, "OnDestroy"));
                foreach (Component component in components)
                {
                    Forget(component);
                }
                go.transform.parent?.m_children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.m_destroyed = true;
                    s_objects.Remove(g);
                }
            }
            else if (p_object is Component component && !(component is Transform))
            {
                Sleep(component);
                if (s_awoken.Contains(component))
                {
                    Send(component, "OnDestroy");
                }
                Forget(component);
                component.gameObject.m_components.Remove(component);
            }
            else
            {
                // A Transform ends up in this branch and is only marked destroyed, while its
                // object stays as it was. Unity refuses to destroy a Transform and logs an error
                // instead.
                p_object.m_destroyed = true;
            }
        }

        private static void Forget(Component p_component)
        {
            Coroutines.StopAll(p_component);
            s_awoken.Remove(p_component);
            s_started.Remove(p_component);
            p_component.m_destroyed = true;
        }

        /// <summary>Clones a GameObject tree (or the tree of a component) with its components' serialized fields, references inside the tree pointing at the clones.</summary>
        internal static Object Clone(Object p_original, Transform p_parent, bool p_worldPositionStays = false)
        {
            GameObject source = p_original as GameObject ?? (p_original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(p_original.GetType(), true);
                CopyFields(p_original, copy, new Dictionary<object, object>());
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            s_loading++;
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            s_loading--;
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                }
            }
            if (p_parent != null)
            {
                clone.transform.SetParent(p_parent, p_worldPositionStays);
            }
            if (s_loading == 0 && clone.activeInHierarchy)
            {
                ActiveChanged(clone, true);
            }
            return (Object)map[p_original];
        }

        private static GameObject CloneTree(GameObject p_source, Dictionary<object, object> p_map)
        {
            GameObject clone = new GameObject(p_source.name);
            clone.m_activeSelf = p_source.m_activeSelf;
            clone.layer = p_source.layer;
            p_map[p_source] = clone;
            Transform from = p_source.transform;
            if (from is RectTransform rect)
            {
                clone.AddComponent<RectTransform>().sizeDelta = rect.sizeDelta;
            }
            clone.transform.localPosition = from.localPosition;
            clone.transform.localRotation = from.localRotation;
            clone.transform.localScale = from.localScale;
            p_map[from] = clone.transform;
            foreach (Component component in p_source.m_components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                clone.m_components.Add(copy);
                p_map[component] = copy;
                if (component is Behaviour behaviour && !behaviour.enabled)
                {
                    ((Behaviour)copy).enabled = false;
                }
            }
            foreach (Transform child in from.m_children)
            {
                CloneTree(child.gameObject, p_map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        private static void CopyFields(object p_from, object p_to, Dictionary<object, object> p_map)
        {
            foreach (FieldInfo field in SerializedFields.Fields(p_from.GetType()))
            {
                field.SetValue(p_to, CopyValue(field.GetValue(p_from), p_map));
            }
        }

        private static object CopyValue(object p_value, Dictionary<object, object> p_map)
        {
            switch (p_value)
            {
                case null:
                    return null;
                case Object unityObject:
                    return p_map.TryGetValue(unityObject, out object mapped) ? mapped : unityObject;
                case string _:
                    return p_value;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), p_map), i);
                    }
                    return arrayCopy;
                case IList list when p_value.GetType().IsGenericType:
                    IList listCopy = (IList)Activator.CreateInstance(p_value.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(CopyValue(item, p_map));
                    }
                    return listCopy;
            }
            Type type = p_value.GetType();
            if (!type.IsValueType && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(p_value, copy, p_map);
                return copy;
            }
            return p_value;
        }

        #endregion

        #region Scenes

        /// <summary>Loads at the start of the next frame, as the engine does.</summary>
        internal static void LoadScene(string p_name)
        {
            s_pendingScene = p_name;
        }

        internal static void LoadSceneNow(string p_name)
        {
            if (!s_scenes.TryGetValue(p_name, out Action builder))
            {
                Debug.LogError("Scene '" + p_name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in Roots().Where(r => !r.m_keptOnLoad))
            {
                DestroyNow(root);
            }
            s_sceneName = p_name;
            Time.s_levelLoadTime = Time.s_time;
            s_loading++;
            try
            {
                builder();
            }
            finally
            {
                s_loading--;
            }
            foreach (GameObject go in HierarchyOrder().Where(g => g.activeInHierarchy))
            {
                foreach (Component component in go.m_components.ToArray())
                {
                    Wake(component);
                }
            }
        }

        #endregion

        internal static void Reset()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                go.m_components.ForEach(c => c.m_destroyed = true);
            }
            s_objects.Clear();
            s_destroyQueue.Clear();
            s_later.Clear();
            Collider.Reset();
            s_awoken.Clear();
            s_live.Clear();
            s_started.Clear();
            s_scenes.Clear();
            s_loading = 0;
            s_pendingScene = null;
            s_sceneName = string.Empty;
            Coroutines.Reset();
        }
    }
}
