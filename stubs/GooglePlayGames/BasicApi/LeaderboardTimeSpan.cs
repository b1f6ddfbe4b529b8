// Stand-in for the games service: which period a leaderboard page covers.
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardTimeSpan
	{
		Daily,
		Weekly,
		AllTime
	}
}
