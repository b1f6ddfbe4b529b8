// Stand-in for the games service: the outcome of a saved-game request.
namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success,
		TimeoutError,
		InternalError,
		AuthenticationError,
		BadInputError
	}
}
