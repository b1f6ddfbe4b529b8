// Stand-in for the games service: the outcome of a fetch.
namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
		Success,
		SuccessWithStale,
		InternalError,
		NotAuthorized,
		Timeout
	}
}
