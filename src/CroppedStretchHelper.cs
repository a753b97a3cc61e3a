/*
 * Resizes this RectTransform once at start so its width matches the reference width and its height
 * keeps its own aspect ratio.
 */
using UnityEngine;

public class CroppedStretchHelper : MonoBehaviour {
	
	public RectTransform ReferenceTransform;
	
	private RectTransform m_rectTransform;
	
	private void Start()
	{
		m_rectTransform = GetComponent<RectTransform>();
		
		UpdateStretch();
	}
	
	private void UpdateStretch()
	{
		if (ReferenceTransform == null)
		{
			return;
		}

		// aspect rate
		Vector2 size = m_rectTransform.sizeDelta;
		// For example, 200x100 with a reference width of 400 gives ar 0.5 and a new size of
		// 400x200.
		float ar = size.y / size.x;

		// update width
		size.x = ReferenceTransform.sizeDelta.x;

		// update height
		size.y = size.x * ar;
		
		m_rectTransform.sizeDelta = size;
	}
}
