/*
 * Decides which special event views are visible. On Awake it gathers every SpecialEventView, pairs
 * each with its data from the SpecialEventsContainer resource and hides it. CheckActiveEvents then
 * hides views whose event no longer qualifies and shows those that newly do for the given cup. An
 * event qualifies only if it has an active period or a parent cup, the current local time lies
 * within any period, and any cup attachment matches the current cup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
class SpecialEventData
{
    public enum Id
    {
        ChineseNewYear
    }

    [SerializeField()] private string m_name;
    [SerializeField()] private Id m_eventId;
    [SerializeField()] private string m_eventCityId;

    [SerializeField()] private bool m_hasActivePeriod;
    [SerializeField()] private SimpleDateTime m_startDate;
    [SerializeField()] private SimpleDateTime m_endDate;

    [SerializeField()] private bool m_isAttachedToCup;
    [SerializeField()] private string m_parentCupId;

    // Exposed properties:
    public string EventName
    {
        get { return m_name; }
    }

    public Id EventId
    {
        get { return m_eventId; }
    }

    public string EventCityId
    {
        get { return m_eventCityId; }
    }

    public bool HasActivePeriod
    {
        get { return m_hasActivePeriod; }
    }

    public System.DateTime StartDate
    {
        get { return m_startDate.GetDateTime(); }
    }

    public System.DateTime EndDate
    {
        get { return m_endDate.GetDateTime(); }
    }

    public bool IsAttachedToCup
    {
        get { return m_isAttachedToCup; }
    }

    public string ParentCupId
    {
        get { return m_parentCupId; }
    }
}

class SpecialEventsManager : MonoBehaviour 
{
    private List<SpecialEventView> m_activeEvents = null;
    private List<SpecialEventView> m_allEvents = null;

    void Awake()
    {
        m_activeEvents = new List<SpecialEventView>();

        // FindObjectsOfTypeAll also returns inactive objects, so views that are hidden below are
        // still found on later checks.
        m_allEvents = new List<SpecialEventView>(Resources.FindObjectsOfTypeAll<SpecialEventView>());

        SpecialEventsContainer eventsContainer = Resources.Load("SpecialEventsContainer") as SpecialEventsContainer;

        if (eventsContainer != null)
        {
            for (int i = 0; i < m_allEvents.Count; i++)
            {
                SpecialEventView currentEventView = m_allEvents[i];

                SpecialEventData eventData = eventsContainer.GetEventData(currentEventView.EventId);

                // A view with no matching data is left uninitialized but is still hidden.
                if (eventData != null)
                {
                    currentEventView.Initialize(eventData);
                }

                currentEventView.gameObject.SetActive(false);
            }

        } else
        {
            Debug.LogError("[SpecialEventsManager] Error: cannot find SpecialEventsContainer asset in Resources.");
        }
    }

    internal void CheckActiveEvents(string p_currentCupId)
    {
        if (m_activeEvents.Count > 0)
        {
            // Iterates backwards so that RemoveAt does not shift entries that have not been
            // visited yet.
            for (int i = m_activeEvents.Count - 1; i >= 0; i--)
            {
                SpecialEventView eventView = m_activeEvents[i];

                if (!CheckIsEventActive(eventView.EventData, p_currentCupId))
                {
                    eventView.gameObject.SetActive(false);
                    m_activeEvents.RemoveAt(i);
                }
            }
        }

        for (int i = 0; i < m_allEvents.Count; i++)
        {
            SpecialEventView eventView = m_allEvents[i];

            // The Contains check keeps a view that is already active from being shown and added a
            // second time.
            if (CheckIsEventActive(eventView.EventData, p_currentCupId) && // Event is active
                !m_activeEvents.Contains(eventView)) // Event was not active and is now active
            {
                eventView.gameObject.SetActive(true);
                m_activeEvents.Add(eventView);
            }
        }
    }

    private bool CheckIsEventActive(SpecialEventData p_eventData, string p_currentCupId)
    {
        if (p_eventData == null)
        {
            return false;
        }

        // An event with neither a period nor a cup is never active.
        if (!p_eventData.HasActivePeriod && !p_eventData.IsAttachedToCup)
        {
            return false;
        }

        if (p_eventData.HasActivePeriod)
        {
            System.DateTime now = System.DateTime.Now;

            // Test if it's not active period
            if (now < p_eventData.StartDate || now > p_eventData.EndDate)
            {
                return false;
            }
        }

        // An event with both a period and a cup must pass both checks; for example, an in-period
        // event for cup A stays hidden while cup B is current.
        if (p_eventData.IsAttachedToCup &&
            !p_eventData.ParentCupId.Equals(p_currentCupId))
        {
            return false;
        }

        return true;
    }
}
