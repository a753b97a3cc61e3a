// Stand-in for UnityEngine.Material: the textures set on a material, kept as plain state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Copy keeps only the name and textures, while Unity's copies also keep the shader and
    /// properties.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

        internal Material Copy()
        {
            Material copy = new Material { name = name };
            foreach (KeyValuePair<string, Texture> pair in m_textures)
            {
                copy.m_textures[pair.Key] = pair.Value;
            }
            return copy;
        }

        public void SetTexture(string p_name, Texture p_texture)
        {
            m_textures[p_name] = p_texture;
        }

        public Texture GetTexture(string p_name)
        {
            m_textures.TryGetValue(p_name, out Texture texture);
            return texture;
        }
    }
}
