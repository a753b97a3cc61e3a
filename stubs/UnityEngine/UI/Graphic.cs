// Stand-in for UnityEngine.UI.Graphic: the base of what the UI draws (texts, images); nothing is drawn.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        /// <summary>Rebuilds the drawn geometry; nothing is drawn, so there is nothing to rebuild.</summary>
        protected virtual void UpdateGeometry()
        {
        }
    }
}
