// Stand-in for the games service: what a quest says about itself.
using System;

namespace GooglePlayGames.BasicApi.Quests
{
	public interface IQuest
	{
		string Id { get; }
		string Name { get; }
		DateTime ExpirationTime { get; }
		QuestState State { get; }
		IQuestMilestone Milestone { get; }
	}
}
