// Stand-in for Unity's Social API: calls go to the active platform, which starts with nobody signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active = new LocalPlatform();

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}
	}
}
