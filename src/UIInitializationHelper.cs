using UnityEngine;

using System;

// Allows other objects to signal UI system if they have completely started or not
public class UIInitializationHelper : MonoBehaviour
{
    public Action OnActivationComplete;
    int m_initializerCount;

    public void IncrementInitializerCount()
    {
        m_initializerCount++;
    }

    public void ReportInitializerDone()
    {
        // Each increment needs one matching report. The callback fires when the count returns to
        // zero, for example after two increments and two reports. It is cleared so it runs once.
        m_initializerCount--;

        if (m_initializerCount == 0)
        {
            OnActivationComplete.SafeCall();
            OnActivationComplete = null;
        }
    }


}
