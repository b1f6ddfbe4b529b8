// Stand-in for the games service: which copy wins when saved copies disagree.
namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime,
		UseOriginal,
		UseUnmerged
	}
}
