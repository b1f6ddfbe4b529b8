// Stand-in for the games service: one ranked row of a leaderboard.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesScore : IScore
	{
		string _leaderboardId;
		string _userId;
		long _value;
		int _rank;

		public PlayGamesScore(string leaderboardId, string userId, long value, int rank)
		{
			_leaderboardId = leaderboardId;
			_userId = userId;
			_value = value;
			_rank = rank;
		}

		public string leaderboardID
		{
			get
			{
				return _leaderboardId;
			}
		}

		public string userID
		{
			get
			{
				return _userId;
			}
		}

		public long value
		{
			get
			{
				return _value;
			}
		}

		public int rank
		{
			get
			{
				return _rank;
			}
		}
	}
}
