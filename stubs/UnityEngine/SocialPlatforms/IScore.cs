// Stand-in for Unity's leaderboard score.
namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		string leaderboardID { get; }
		string userID { get; }
		long value { get; }
		int rank { get; }
	}
}
