// Stand-in for the games service: the event calls the game makes.
namespace GooglePlayGames.BasicApi.Events
{
	public interface IEventsClient
	{
		void IncrementEvent(string eventId, uint stepsToIncrement);
	}
}
