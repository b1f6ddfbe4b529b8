// Stand-in for the games service: the outcome of accepting a quest.
namespace GooglePlayGames.BasicApi.Quests
{
	public enum QuestAcceptStatus
	{
		Success,
		BadInput,
		NotAuthorized,
		QuestNotStarted,
		QuestNoLongerAvailable,
		InternalError
	}
}
