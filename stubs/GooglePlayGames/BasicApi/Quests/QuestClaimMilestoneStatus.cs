// Stand-in for the games service: the outcome of claiming a milestone.
namespace GooglePlayGames.BasicApi.Quests
{
	public enum QuestClaimMilestoneStatus
	{
		Success,
		BadInput,
		NotAuthorized,
		MilestoneAlreadyClaimed,
		MilestoneClaimFailed,
		InternalError
	}
}
