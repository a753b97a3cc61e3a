// Stand-in for UnityEngine.Resources: the game's JSON assets under src/Resources, copied beside the program.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Resources
    {
        internal static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>A ScriptableObject when the JSON names its script ("m_Script": "LevelData", as an asset file does), else a TextAsset.</summary>
        public static Object Load(string p_path)
        {
            string file = Path.Combine(Folder, p_path + ".json");
            Type type = typeof(Object);
            if (File.Exists(file) && JsonNode.Parse(File.ReadAllText(file)) is JsonObject json && json.TryGetPropertyValue("m_Script", out JsonNode script) && script != null)
            {
                string name = script.GetValue<string>();
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null) ?? type;
            }
            return Load(p_path, type);
        }

        /// <summary>Every object of the type in the scenes, active or not.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.AllObjects().SelectMany(go => go.m_components.Cast<Object>().Prepend(go)).Where(o => o && o is T).Cast<T>().ToArray();
        }

        public static T Load<T>(string p_path) where T : Object
        {
            return Load(p_path, typeof(T)) as T;
        }

        /// <summary>A TextAsset, or a ScriptableObject of the type asked for filled from the JSON; null when absent.</summary>
        public static Object Load(string p_path, Type p_type)
        {
            string file = Path.Combine(Folder, p_path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            string text = File.ReadAllText(file);
            if (typeof(ScriptableObject).IsAssignableFrom(p_type))
            {
                ScriptableObject asset = ScriptableObject.CreateInstance(p_type);
                JsonUtility.FromJsonOverwrite(text, asset);
                asset.name = Path.GetFileName(p_path);
                return asset;
            }
            return new TextAsset(text) { name = Path.GetFileName(p_path) };
        }
    }
}
