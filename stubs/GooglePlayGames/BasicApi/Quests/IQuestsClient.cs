// Stand-in for the games service: the quest calls the game makes.
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Quests
{
	public interface IQuestsClient
	{
		void FetchMatchingState(DataSource source, QuestFetchFlags flags, Action<ResponseStatus, List<IQuest>> callback);
		void ShowAllQuestsUI(Action<QuestUiResult, IQuest, IQuestMilestone> callback);
		void Accept(IQuest quest, Action<QuestAcceptStatus, IQuest> callback);
		void ClaimMilestone(IQuestMilestone milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> callback);
	}
}
