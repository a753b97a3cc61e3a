/*
 * Indexes by name each EventTrigger under a parent, inactive ones included, whose name contains
 * "_call". Call can then fire that trigger with a click event followed by a submit event; unknown
 * names are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CallManager
{
    private Dictionary<string, EventTrigger> m_calls;

    public CallManager(GameObject p_parentGO)
    {
        m_calls = new Dictionary<string, EventTrigger>();
        EventTrigger[] calls = p_parentGO.GetComponentsInChildren<EventTrigger>(true);
        foreach (EventTrigger trigger in calls)
        {
            if (trigger.name.Contains("_call"))
            {
                // Two matching triggers with the same name make Add throw.
                m_calls.Add(trigger.name, trigger);
            }
        }
    }

    public void Call(string p_callName)
    {
        if (m_calls.ContainsKey(p_callName))
        {
            m_calls[p_callName].OnPointerClick(null);
            m_calls[p_callName].OnSubmit(null);
        }
    }
}
