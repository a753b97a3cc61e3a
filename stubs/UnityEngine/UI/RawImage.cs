// Stand-in for UnityEngine.UI.RawImage: a UI image showing a texture, kept as plain state; nothing is drawn.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Texture texture { get; set; }

        /// <summary>Sizes the object to the texture's pixels.</summary>
        public void SetNativeSize()
        {
            if (texture != null)
            {
                ((RectTransform)transform).sizeDelta = new Vector2(texture.width, texture.height);
            }
        }
    }
}
