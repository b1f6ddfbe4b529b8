// Stand-in for the games service: where a leaderboard page starts.
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart
	{
		TopScores,
		PlayerCentered
	}
}
