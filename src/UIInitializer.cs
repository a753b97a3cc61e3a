using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Simple component that activates an array of gameobjects in question on Start, and deactivates them after a set number of frames. 
/// </summary>
public class UIInitializer : MonoBehaviour
{
    public List<GameObject> ObjectsToActivate;
    public int FramesUntilDeactivation = 1;

    /// <summary>
    /// Every non-null entry is switched on in the same frame; null slots in the list are skipped,
    /// not treated as errors.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < ObjectsToActivate.Count; i++)
        {
            GameObject objectToActivate = ObjectsToActivate[i];

            if (objectToActivate != null)
            {
                objectToActivate.SetActive(true);
            }
        }

        // Register in RRMap or App the initializer count so they can disable the components when we're done.
        if (RRMap.Instance != null)
        {
            RRMap.Instance.UIInitHelper.IncrementInitializerCount();
        }

        if (RRApplication.Instance != null)
        {
            RRApplication.Instance.UIInitHelper.IncrementInitializerCount();
        }

        StartCoroutine(ActivationCoroutine());
    }

    private IEnumerator ActivationCoroutine()
    {
        // With FramesUntilDeactivation at 0 or below this loop yields nothing, and the objects are
        // switched off before any frame has rendered.
        for (int i = 0; i < FramesUntilDeactivation; i++)
            yield return null;

        for (int i = 0; i < ObjectsToActivate.Count; i++)
        {
            GameObject objectToActivate = ObjectsToActivate[i];

            if (objectToActivate != null)
            {
                objectToActivate.SetActive(false);
            }
        }

        // One extra frame passes after the objects are switched off and before completion is
        // reported.
        yield return null;

        // Report in the initializer so we know we can safely disable the top level components too.
        if (RRMap.Instance != null)
        {
            RRMap.Instance.UIInitHelper.ReportInitializerDone();
        }

        if (RRApplication.Instance != null)
        {
            RRApplication.Instance.UIInitHelper.ReportInitializerDone();
        }
    }
}
