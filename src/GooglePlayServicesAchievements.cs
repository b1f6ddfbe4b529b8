/*
 * Wraps achievement calls to Unity's Social API and the Play Games platform: opening the
 * achievements screen, unlocking, incrementing and loading descriptions. The last three do nothing
 * when the local user is not signed in, so a description callback is then never called.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class GooglePlayServicesAchievements
{
	public void ShowAchievements()
	{		
		Social.ShowAchievementsUI();
	}

	#region Achievements

	public void UnlockingAchievement(string id)
	{
		if (Social.Active.localUser.authenticated)
		{
			// Reporting 100 percent progress unlocks the achievement; the success flag passed back
			// is ignored.
			Social.ReportProgress(id, 100, delegate(bool success)
			{
			});
		}
	}

	public void IncrementAchievement(string id, int progress)
	{
		if (Social.Active.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.IncrementAchievement(id, progress, delegate(bool success)
			{
			});
		}
	}

	#endregion

	public void ShowAchievementsDescriptions(Action<IAchievementDescription[]> callback)
	{
		if (Social.Active.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.LoadAchievementDescriptions((descriptions) =>
				{
					if (callback != null)
						callback(descriptions);
				});
		}
	}
}
