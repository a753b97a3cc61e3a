using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The special events' data; the asset is Resources/SpecialEventsContainer.
/// </summary>
class SpecialEventsContainer : ScriptableObject
{
    [SerializeField] private List<SpecialEventData> m_events = new List<SpecialEventData>();

    /// <summary>
    /// Null when no event has that id.
    /// </summary>
    public SpecialEventData GetEventData(SpecialEventData.Id p_eventId)
    {
        return m_events.Find(p_event => p_event.EventId == p_eventId);
    }
}
