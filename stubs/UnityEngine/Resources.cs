// Stand-in for UnityEngine.Resources: the game's JSON assets under src/Resources, copied beside the program.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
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
