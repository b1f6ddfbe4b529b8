// Stand-in for the games service: a quest with its milestone, set up by a test or the host.
using System;

namespace GooglePlayGames.BasicApi.Quests
{
	public class Quest : IQuest
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public DateTime ExpirationTime { get; set; }
		public QuestState State { get; set; }
		public QuestMilestone Milestone { get; set; }

		/// <summary>
		/// An open quest whose milestone, named milestoneId, is not started yet.
		/// </summary>
		public Quest(string questId, string questName, DateTime expirationTime, string milestoneId)
		{
			Id = questId;
			Name = questName;
			ExpirationTime = expirationTime;
			State = QuestState.Open;
			Milestone = new QuestMilestone(milestoneId, questId);
		}

		IQuestMilestone IQuest.Milestone
		{
			get
			{
				return Milestone;
			}
		}
	}
}
