// Stand-in for UnityEngine.UI.Image: a UI image showing a sprite, filled to a part, kept as plain state; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private float m_fillAmount = 1f;

        public Sprite sprite { get; set; }

        /// <summary>How much of the image shows, from 0 to 1.</summary>
        public float fillAmount
        {
            get { return m_fillAmount; }
            set { m_fillAmount = Mathf.Clamp01(value); }
        }
    }
}
