// Stand-in for UnityEngine.LayerMask: the layers by name, those the engine always has.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        /// <summary>The layer's number, -1 for an unknown name.</summary>
        public static int NameToLayer(string p_name)
        {
            return System.Array.IndexOf(s_layers, p_name);
        }
    }
}
