// Part of the Play Games stand-in: event counts recorded in the social stand-in's play_services.json.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.Events
{
    internal sealed class LocalEventsClient : IEventsClient
    {
        public void IncrementEvent(string p_eventId, uint p_steps)
        {
            SocialRecord.Record(PlayGamesPlatform.LOG_PREFIX, p_eventId, "event " + p_eventId + " +" + p_steps, p_record =>
            {
                p_record.Events[p_eventId] = (p_record.Events.TryGetValue(p_eventId, out long count) ? count : 0) + p_steps;
            });
        }
    }
}
