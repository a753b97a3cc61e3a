/*
 * Holds the track spline and bakes it into a BakedCurve through an ICurveBaker when the component
 * starts. It passes the result to onCurveFinishedBaking a tenth of a second later. A spline
 * arrives either as a prefab copy under m_splineParent or as a transform already in the scene.
 * Both paths remove a closing point that sits on the first one.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SplineManager : MonoBehaviour {

    [SerializeField]
    private Transform m_trackToBake;

    [SerializeField]
    private bool m_generateAgain;

    [SerializeField]
    private Transform m_splineParent;

    private BakedCurve m_lastBakedCurve;
    public BakedCurve LastBakedCurve
    {
        get
        {
            return m_lastBakedCurve;
        }
    }

    public Transform SplineObject
    {
        get
        {
            return m_trackToBake;
        }
    }

    private ICurveBaker m_baker;

    public System.Action<BakedCurve> onCurveFinishedBaking;

    bool m_started = false;

    #region Unity Lifecycle

    void Awake() {
        // Reuses a MaxCurveBaker already on this object or adds one, so m_baker is set before
        // Start bakes.
        m_baker = gameObject.GetComponent<MaxCurveBaker>();
        if (m_baker == null)
        {
            m_baker = gameObject.AddComponent<MaxCurveBaker>();
        }
    }

    void Start () {
        if(m_trackToBake != null)
        {
            GenerateBake();
        }
	}

    #endregion

    #region Communication

    System.Collections.IEnumerator YieldToBroadcastCurve()
    {
        // The bake itself is synchronous; only the broadcast waits 0.1 s of scaled time, so
        // listeners are called on a later frame.
        yield return new WaitForSeconds(0.1f);
        onCurveFinishedBaking.SafeCall(m_lastBakedCurve);
    }

    private void GenerateBake()
    {
        m_lastBakedCurve = m_baker.Bake(m_trackToBake);
        StartCoroutine(YieldToBroadcastCurve());
    }

    internal void Clear()
    {
        if(m_trackToBake != null)
        {
            Destroy(m_trackToBake.gameObject);
            m_trackToBake = null;
        }
    }

    internal void SetSpline(GameObject p_spline)
    {
        // The prefab is cloned, parented and reset to zero local offset and rotation; nothing is
        // baked here.
        var spline = Instantiate(p_spline).transform;
        m_trackToBake = spline;
        m_trackToBake.parent = m_splineParent;
        m_trackToBake.localPosition = Vector3.zero;
        m_trackToBake.localRotation = Quaternion.identity;
        CheckSplineChildrenDistance();
    }
    private void CheckSplineChildrenDistance()
    { 
        // GetComponentsInChildren includes the root itself, hence its removal; at least one child
        // point is needed or indexing throws. Sorting is by name string, so P10 comes before P2.
        var spline = m_trackToBake.GetComponentsInChildren<Transform>();
        var splineChildList = new List<Transform>(spline);
        splineChildList.Remove(m_trackToBake);
        splineChildList.Sort((a, b) => { return a.name.CompareTo(b.name); });
        var distance = Vector3.Distance(splineChildList[0].position, splineChildList[splineChildList.Count - 1].position);
        // When the first and last sorted points lie within 0.01 units, the last is removed;
        // DestroyImmediate deletes it at once rather than at end of frame.
        if (distance < 0.01f)
        {
            // Deactivates the last point, destroys it and drops it from the list.
            splineChildList[splineChildList.Count - 1].gameObject.SetActive(false);
            DestroyImmediate(splineChildList[splineChildList.Count - 1].gameObject);
            splineChildList.Remove(splineChildList[splineChildList.Count - 1]);
        }
    }

    internal void SetSceneSpline(Transform p_spline)
    {
        m_trackToBake = p_spline;
        CheckSplineChildrenDistance();
    }

    internal Transform GetSpline()
    {
        return m_trackToBake;
    }
    #endregion
}
