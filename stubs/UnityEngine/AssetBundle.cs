// Stand-in for UnityEngine.AssetBundle: a bundle opened from a file; nothing is read from it.
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        /// <summary>The bundle of the file, or null and an error when there is no such file.</summary>
        public static AssetBundle LoadFromFile(string p_path)
        {
            if (!File.Exists(p_path))
            {
                Debug.LogError("Unable to open archive file: " + p_path);
                return null;
            }
            return new AssetBundle { name = Path.GetFileNameWithoutExtension(p_path) };
        }
    }
}
