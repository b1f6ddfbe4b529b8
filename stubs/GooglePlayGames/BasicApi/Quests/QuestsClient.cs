// Stand-in for the games service: quests from the service's AllQuests, and the quests screen answering its QuestScreen* pick.
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Quests
{
	public class QuestsClient : IQuestsClient
	{
		PlayGamesPlatform _platform;

		public QuestsClient(PlayGamesPlatform platform)
		{
			_platform = platform;
		}

		/// <summary>
		/// Unlike the real client, which answers after contacting the service, every callback in
		/// this stub runs before the method returns. The source argument is also ignored, so quests
		/// always come straight from AllQuests.
		/// </summary>
		public void FetchMatchingState(DataSource source, QuestFetchFlags flags, Action<ResponseStatus, List<IQuest>> callback)
		{
			List<IQuest> matching = new List<IQuest>();
			if (!_platform.localUser.authenticated)
			{
				callback(ResponseStatus.NotAuthorized, matching);
				return;
			}

			foreach (Quest quest in _platform.AllQuests)
			{
				if ((flags & FlagFor(quest.State)) != 0)
				{
					matching.Add(quest);
				}
			}

			callback(ResponseStatus.Success, matching);
		}

		public void ShowAllQuestsUI(Action<QuestUiResult, IQuest, IQuestMilestone> callback)
		{
			if (!_platform.localUser.authenticated)
			{
				callback(QuestUiResult.NotAuthorized, null, null);
				return;
			}

			PlayGamesPlatform.Log("quests screen shown, the player left it with " + _platform.QuestScreenResult);
			callback(_platform.QuestScreenResult, _platform.QuestScreenQuest, _platform.QuestScreenMilestone);
		}

		/// <summary>
		/// Accepts an open quest (its milestone starts); answers with the service's copy of the
		/// quest, or the quest given when the service does not know it.
		/// </summary>
		public void Accept(IQuest quest, Action<QuestAcceptStatus, IQuest> callback)
		{
			if (!_platform.localUser.authenticated)
			{
				callback(QuestAcceptStatus.NotAuthorized, quest);
				return;
			}

			Quest known = null;
			if (quest != null)
			{
				foreach (Quest candidate in _platform.AllQuests)
				{
					if (candidate.Id == quest.Id)
					{
						known = candidate;
						break;
					}
				}
			}

			if (known == null)
			{
				callback(QuestAcceptStatus.BadInput, quest);
				return;
			}

			if (known.State == QuestState.Upcoming)
			{
				callback(QuestAcceptStatus.QuestNotStarted, known);
				return;
			}

			if (known.State != QuestState.Open)
			{
				callback(QuestAcceptStatus.QuestNoLongerAvailable, known);
				return;
			}

			known.State = QuestState.Accepted;
			if (known.Milestone != null && known.Milestone.State == MilestoneState.NotStarted)
			{
				known.Milestone.State = MilestoneState.NotCompleted;
			}

			PlayGamesPlatform.Log("quest " + known.Id + " accepted");
			callback(QuestAcceptStatus.Success, known);
		}

		/// <summary>
		/// Succeeds for a completed, unclaimed milestone, which becomes claimed.
		/// </summary>
		public void ClaimMilestone(IQuestMilestone milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> callback)
		{
			if (!_platform.localUser.authenticated)
			{
				callback(QuestClaimMilestoneStatus.NotAuthorized, null, milestone);
				return;
			}

			Quest owner = null;
			if (milestone != null)
			{
				foreach (Quest candidate in _platform.AllQuests)
				{
					if (candidate.Milestone != null && candidate.Milestone.Id == milestone.Id)
					{
						owner = candidate;
						break;
					}
				}
			}

			if (owner == null)
			{
				callback(QuestClaimMilestoneStatus.BadInput, null, milestone);
				return;
			}

			if (owner.Milestone.State == MilestoneState.Claimed)
			{
				callback(QuestClaimMilestoneStatus.MilestoneAlreadyClaimed, owner, owner.Milestone);
				return;
			}

			if (owner.Milestone.State != MilestoneState.CompletedNotClaimed)
			{
				callback(QuestClaimMilestoneStatus.MilestoneClaimFailed, owner, owner.Milestone);
				return;
			}

			owner.Milestone.State = MilestoneState.Claimed;
			PlayGamesPlatform.Log("milestone " + owner.Milestone.Id + " of quest " + owner.Id + " claimed");
			callback(QuestClaimMilestoneStatus.Success, owner, owner.Milestone);
		}

		static QuestFetchFlags FlagFor(QuestState state)
		{
			switch (state)
			{
				case QuestState.Upcoming:
					return QuestFetchFlags.Upcoming;
				case QuestState.Open:
					return QuestFetchFlags.Open;
				case QuestState.Accepted:
					return QuestFetchFlags.Accepted;
				case QuestState.Completed:
					return QuestFetchFlags.Completed;
				case QuestState.Expired:
					return QuestFetchFlags.Expired;
				default:
					return QuestFetchFlags.Failed;
			}
		}
	}
}
