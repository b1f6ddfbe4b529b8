// Stand-in for the games service: the outcome of a player request.
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
		Success,
		SuccessCached,
		SignInRequired,
		NetworkError,
		InternalError
	}
}
