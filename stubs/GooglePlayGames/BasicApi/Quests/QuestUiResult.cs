// Stand-in for the games service: how the quests screen was left.
namespace GooglePlayGames.BasicApi.Quests
{
	public enum QuestUiResult
	{
		UserRequestsQuestAcceptance,
		UserRequestsMilestoneClaiming,
		UserCanceled,
		NotAuthorized,
		InternalError
	}
}
