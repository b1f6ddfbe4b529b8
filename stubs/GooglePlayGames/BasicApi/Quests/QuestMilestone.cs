// Stand-in for the games service: a quest's milestone; a test or the host marks it completed.
namespace GooglePlayGames.BasicApi.Quests
{
	public class QuestMilestone : IQuestMilestone
	{
		public string Id { get; set; }
		public string QuestId { get; set; }
		public MilestoneState State { get; set; }

		public QuestMilestone(string milestoneId, string questId)
		{
			Id = milestoneId;
			QuestId = questId;
			State = MilestoneState.NotStarted;
		}
	}
}
