// Stand-in for the games service: a known achievement and the player's progress on it.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesAchievement : IAchievementDescription
	{
		public string Id;
		public string Title;

		// Percent reported (100 means unlocked); for incremental ones, steps done out of TotalSteps
		// (0 when the number of steps is not known).
		public double Progress = 0;
		public int CurrentSteps = 0;
		public int TotalSteps = 0;
		public bool Unlocked = false;

		public PlayGamesAchievement(string achievementId)
		{
			Id = achievementId;
			Title = achievementId;
		}

		public string id
		{
			get
			{
				return Id;
			}
		}

		public string title
		{
			get
			{
				return Title;
			}
		}
	}
}
