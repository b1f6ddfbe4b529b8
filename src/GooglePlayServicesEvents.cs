/*
 * Wraps Play Games events and quests behind a sign-in check. The quests screen sends acceptance
 * and milestone requests on to AcceptQuest and ClaimMilestone. Those methods keep the caller's
 * callback in a field and clear it after the first answer, so each callback fires at most once. A
 * newer call replaces a callback that is still pending. GetQuests can first run the handler
 * singleton's blocking connection check and answers offline calls with an empty list.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Quests;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayServicesEvents
{
	public void IncrementEvent(string id, int quantity)
	{
		// Zero or negative quantities are dropped, which also keeps the uint cast from wrapping a
		// negative value.
		if (quantity > 0)
		{
			if (Social.Active.localUser.authenticated)
			{
				PlayGamesPlatform.Instance.Events.IncrementEvent(id, (uint)quantity);
			}
		}
	}

	public void ShowAllQuestsUI2()
	{
		if (Social.Active.localUser.authenticated)
		{
			// Opens the same quests screen as ShowAllQuestsUI but ignores the result.
			PlayGamesPlatform.Instance.Quests.ShowAllQuestsUI(delegate(QuestUiResult result, IQuest quest, IQuestMilestone milestone)
			{
			});
		}
	}

	public void ShowAllQuestsUI(Action<IQuest> Questcallback, Action<IQuestMilestone> Milestonecallback)
	{
		if (Social.Active.localUser.authenticated)
		{
			// The screen's result decides the follow-up; results other than acceptance or claiming
			// are ignored.
			PlayGamesPlatform.Instance.Quests.ShowAllQuestsUI(delegate(QuestUiResult result, IQuest quest, IQuestMilestone milestone)
			{
				if (result == QuestUiResult.UserRequestsQuestAcceptance)
				{
					AcceptQuest(quest, Questcallback);
				}

				if (result == QuestUiResult.UserRequestsMilestoneClaiming)
				{
					ClaimMilestone(milestone, Milestonecallback);
				}
			});
		}
	}
	
	private Action<IQuest> _AcceptQuestCallback = null;

	/// <summary>
	/// The callback runs whatever the QuestAcceptStatus is. When the user is not signed in it is
	/// stored but never called.
	/// </summary>
	public void AcceptQuest(IQuest toAccept, Action<IQuest> callback)
	{
		_AcceptQuestCallback = callback;

		if (Social.Active.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.Quests.Accept(toAccept, delegate(QuestAcceptStatus status, IQuest quest)
			{
				if (_AcceptQuestCallback != null)
				{
					_AcceptQuestCallback(quest);
					_AcceptQuestCallback = null;
				}
			});
		}
	}
	
	private Action<IQuestMilestone> _ClaimMilestoneCallback = null;

	public void ClaimMilestone(IQuestMilestone toClaim, Action<IQuestMilestone> callback)
	{
		_ClaimMilestoneCallback = callback;

		if (Social.Active.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.Quests.ClaimMilestone(toClaim, delegate(QuestClaimMilestoneStatus status, 
				IQuest quest, 
				IQuestMilestone milestone) 
			{
				// A failed claim leaves the callback stored and uncalled until the next
				// ClaimMilestone replaces it.
				if (status == QuestClaimMilestoneStatus.Success && _ClaimMilestoneCallback != null)
				{
					_ClaimMilestoneCallback(milestone);
					_ClaimMilestoneCallback = null;
                
				}
			});
		}
	}

	private Action<List<IQuest>> _GetQuestsCallback = null;

	/// <summary>
	/// With checkconnection false the web check is skipped and a connection is assumed. If
	/// connected but not signed in, the callback is never called.
	/// </summary>
	public void GetQuests(Action<List<IQuest>> callback, bool checkconnection)
	{
		_GetQuestsCallback = callback;

		bool hasconnection = true;
		if (checkconnection)
		{
			hasconnection = GooglePlayServicesHandler.Instance.HasConnection ();
		}
		Debug.Log (hasconnection ? "hasconnection" : "!hasconnection");
		// Offline, nothing is fetched and the callback gets an empty list.
		if (!hasconnection)
			_GetQuestsCallback(new List<IQuest>());
		else if (Social.Active.localUser.authenticated)
		{
			Debug.Log ("authenticated");
			PlayGamesPlatform.Instance.Quests.FetchMatchingState(DataSource.ReadCacheOrNetwork, QuestFetchFlags.All, GetQuestsCallback);
		}
	}  

	/// <summary>
	/// Passes the fetched list on unchanged after logging each quest's name, expiry, state and id.
	/// The response status is not checked.
	/// </summary>
	void GetQuestsCallback(ResponseStatus status, List<IQuest> list)
	{
		Debug.Log ("GetQuestsCallback");

		foreach (IQuest quest in list)
		{
			Debug.Log (
				quest.Name + " " +
				quest.ExpirationTime.ToString("dd/MM/yyyy hh:mm") + " " + 
				quest.ExpirationTime.ToString("dd/MM/yyyy hh:mm") + " " + 
				quest.State + " " + "Item ID: " + quest.Id);
		}

		_GetQuestsCallback(list);
	}
}
