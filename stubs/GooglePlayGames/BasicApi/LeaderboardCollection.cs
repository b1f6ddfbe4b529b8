// Stand-in for the games service: which players a leaderboard page covers.
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardCollection
	{
		Public,
		Social
	}
}
