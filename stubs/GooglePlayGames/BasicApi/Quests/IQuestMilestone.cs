// Stand-in for the games service: what a quest milestone says about itself.
namespace GooglePlayGames.BasicApi.Quests
{
	public interface IQuestMilestone
	{
		string Id { get; }
		string QuestId { get; }
		MilestoneState State { get; }
	}
}
