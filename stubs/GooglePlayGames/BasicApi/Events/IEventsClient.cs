// Stand-in for GooglePlayGames.BasicApi.Events.IEventsClient: counting the game's events.
namespace GooglePlayGames.BasicApi.Events
{
    public interface IEventsClient
    {
        void IncrementEvent(string p_eventId, uint p_steps);
    }
}
