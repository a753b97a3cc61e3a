// Stand-in for UnityEngine.UI.ScrollRect: a view onto its content; the content's place gives the normalized scroll position. Nothing scrolls by itself.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField]
        private RectTransform m_Content;

        /// <summary>A scene reference, so a scene's placeholders fill it.</summary>
        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        /// <summary>0 with the content's left edge at the view's left edge, 1 with its right edge at the view's right edge.</summary>
        public float horizontalNormalizedPosition
        {
            get
            {
                float hidden = HiddenWidth();
                if (hidden <= 0f)
                {
                    return 0f;
                }
                float contentLeft = content.localPosition.x - content.sizeDelta.x / 2f;
                return (ViewLeft() - contentLeft) / hidden;
            }
            set
            {
                float contentLeft = ViewLeft() - value * HiddenWidth();
                content.localPosition = new Vector3(contentLeft + content.sizeDelta.x / 2f, content.localPosition.y, content.localPosition.z);
            }
        }

        private float ViewLeft()
        {
            return -((RectTransform)transform).sizeDelta.x / 2f;
        }

        private float HiddenWidth()
        {
            return content == null ? 0f : content.sizeDelta.x - ((RectTransform)transform).sizeDelta.x;
        }
    }
}
