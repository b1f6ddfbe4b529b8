// Stand-in for the games service: event counts, kept in the service's EventCounts.
namespace GooglePlayGames.BasicApi.Events
{
	public class EventsClient : IEventsClient
	{
		PlayGamesPlatform _platform;

		public EventsClient(PlayGamesPlatform platform)
		{
			_platform = platform;
		}

		/// <summary>
		/// Adds to the event's count; signed out, nothing is counted.
		/// </summary>
		public void IncrementEvent(string eventId, uint stepsToIncrement)
		{
			if (!_platform.localUser.authenticated || eventId == null)
			{
				PlayGamesPlatform.Log("event " + eventId + " not counted");
				return;
			}

			_platform.EventCounts[eventId] = _platform.GetEventCount(eventId) + stepsToIncrement;
			PlayGamesPlatform.Log("event " + eventId + " now at " + _platform.EventCounts[eventId]);
		}
	}
}
