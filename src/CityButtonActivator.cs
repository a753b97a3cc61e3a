/*
 * Keeps only the current ScrollRectSnap target's content under the city button parent. On Awake,
 * every target's content is hidden and parked under a new root object. On each snap change, the
 * old content goes back there and the new content moves in.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityButtonActivator : MonoBehaviour
{
    private ScrollRectSnap m_snapper;
    private List<ScrollRectSnap.SnapTarget> m_snapList;
    private Transform m_cityButtonParent;
    private Transform m_emptyParent;

    public ScrollRectSnap.SnapTarget ActiveSnapTarget {get; private set;}

    private void Awake()
    {
        m_snapper = GetComponent<ScrollRectSnap>();
        if (m_snapper == null)
        {
            // Without a ScrollRectSnap on this object, the component removes itself.
            Destroy(this);
            return;
        }

        m_snapper.OnSnapTargetChange.AddListener(OnSnapTargetChange);
        m_snapList = m_snapper.SnapTargets;

        // The first target's parent becomes the home for shown content, so at least one target
        // must exist.
        m_cityButtonParent = m_snapList[0].Content.transform.parent;

        m_emptyParent = new GameObject("__emptyCityButtonParent").transform;
        m_emptyParent.SetAsFirstSibling();

        for (int i = 0; i < m_snapList.Count; i++)
        {
            m_snapList[i].Content.gameObject.SetActive(false);
            m_snapList[i].Content.transform.SetParent(m_emptyParent, false);
        }
    }

    private void OnDestroy()
    {
        if (m_snapper != null)
        {
            m_snapper.OnSnapTargetChange.RemoveListener(OnSnapTargetChange);
        }
    }

    private void OnSnapTargetChange(ScrollRectSnap.SnapTarget p_oldTarget, ScrollRectSnap.SnapTarget p_newTarget)
    {
        // remove old element
        if (p_oldTarget != null && p_oldTarget.Content.gameObject.transform.parent == m_cityButtonParent)
        {
            p_oldTarget.Content.gameObject.SetActive(false);
            p_oldTarget.Content.transform.SetParent(m_emptyParent, false);
        }

        // add new element
        ActiveSnapTarget = p_newTarget;
        // The new content is moved in still inactive; this method does not turn it on.
        if (p_newTarget != null && p_newTarget.Content.gameObject.transform.parent != m_cityButtonParent)
        {
            p_newTarget.Content.gameObject.SetActive(false);
            p_newTarget.Content.transform.SetParent(m_cityButtonParent, false);
        }
    }
}
