using com.branevia.retroracers.model.item.game.city;
using com.branevia.retroracers.model.item.game.race;
using UnityEngine;

/// <summary>
/// Map decoration of one special event; SpecialEventsManager shows it while the event is active.
/// </summary>
class SpecialEventView : MonoBehaviour
{
    [SerializeField] private SpecialEventData.Id m_eventId = SpecialEventData.Id.ChineseNewYear;

    public SpecialEventData.Id EventId
    {
        get { return m_eventId; }
    }

    /// <summary>
    /// Null until Initialize; the event then never counts as active.
    /// </summary>
    public SpecialEventData EventData { get; private set; }

    public void Initialize(SpecialEventData p_eventData)
    {
        EventData = p_eventData;
    }

    /// <summary>
    /// The decoration's button: opens the race selection on the event city's race.
    /// </summary>
    public void OpenEventCity()
    {
        City city = GameItemContainer.Instance.GetGameItem<City>(EventData.EventCityId);
        RRMap.Instance.WorldMap.ShowRace(GameItemContainer.Instance.GetGameItem<Race>(city.RacesIds[0]));
    }
}
