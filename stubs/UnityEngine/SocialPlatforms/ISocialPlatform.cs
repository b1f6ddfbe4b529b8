// Stand-in for Unity's social platform interface.
using System;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Has only four of Unity's members; the real interface also has Authenticate, the Load calls
	/// and ShowLeaderboardUI.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ShowAchievementsUI();
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
	}
}
