// Stand-in for the games service: one page of a leaderboard, best first.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class LeaderboardScoreData
	{
		public string Id;
		public ResponseStatus Status;
		public IScore[] Scores = new IScore[0];
	}
}
