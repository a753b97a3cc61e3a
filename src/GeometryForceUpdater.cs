using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode] // this was done to make it work in the editor but it is not perfect as you need to do one change for it to be drawn again in the editor
public class GeometryForceUpdater : MonoBehaviour {

    private Graphic m_graphic;
    private RectTransform m_rectTransform;
    private Vector3 m_lastPosition;
	
	void Awake () {
        m_graphic = GetComponent<Graphic>();
        m_rectTransform = GetComponent<RectTransform>();
        m_lastPosition = m_rectTransform.position;
	}

    private void Update()
    {
        // Compares against the position seen on the last frame, so a rebuild happens once per
        // move, not every frame.
        if (!m_lastPosition.Equals(m_rectTransform.position))
        {
            // Invoke calls the method by name, so renaming UpdateGeometry on the Graphic silently
            // stops the rebuild.
            m_graphic.Invoke("UpdateGeometry", 0);
            m_lastPosition = m_rectTransform.position;
        }
    }
}
