// Stand-in for the games service: what a saved-game slot says about itself.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public interface ISavedGameMetadata
	{
		string Filename { get; }
		string Description { get; }
		TimeSpan TotalTimePlayed { get; }
	}
}
