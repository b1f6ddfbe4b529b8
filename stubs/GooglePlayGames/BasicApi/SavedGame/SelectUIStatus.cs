// Stand-in for the games service: how the saved-game screen was left.
namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SelectUIStatus
	{
		SavedGameSelected,
		UserClosedUI,
		InternalError,
		TimeoutError,
		AuthenticationError,
		BadInputError
	}
}
