// Stand-in for the games service: where a quest milestone stands.
namespace GooglePlayGames.BasicApi.Quests
{
	public enum MilestoneState
	{
		NotStarted,
		NotCompleted,
		CompletedNotClaimed,
		Claimed
	}
}
