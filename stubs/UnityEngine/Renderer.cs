// Stand-in for UnityEngine.Renderer: what draws an object, with its material kept as plain state; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_material;

        public Material sharedMaterial { get; set; }

        /// <summary>This renderer's own copy of the shared material, made on first use, as the engine does.</summary>
        public Material material
        {
            get
            {
                if (m_material == null)
                {
                    m_material = sharedMaterial != null ? sharedMaterial.Copy() : new Material();
                    sharedMaterial = m_material;
                }
                return m_material;
            }
            set { m_material = sharedMaterial = value; }
        }
    }
}
