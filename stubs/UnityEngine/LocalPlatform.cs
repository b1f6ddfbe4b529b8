// Stand-in for Unity's default social platform: nobody is signed in and every report fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class LocalPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return false; } }
		public string userName { get { return string.Empty; } }
		public string id { get { return string.Empty; } }
		public Texture2D image { get { return null; } }

		public void ShowAchievementsUI()
		{
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback(false);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			callback(false);
		}
	}
}
