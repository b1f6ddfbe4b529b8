// Stand-in for the games service: a saved-game slot, its metadata and its bytes.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public class SavedGameMetadata : ISavedGameMetadata
	{
		string _filename;

		public string Description = null;
		public TimeSpan TotalTimePlayed = TimeSpan.Zero;
		public byte[] Data = new byte[0];

		public SavedGameMetadata(string filename)
		{
			_filename = filename;
		}

		public string Filename
		{
			get
			{
				return _filename;
			}
		}

		string ISavedGameMetadata.Description
		{
			get
			{
				return Description;
			}
		}

		TimeSpan ISavedGameMetadata.TotalTimePlayed
		{
			get
			{
				return TotalTimePlayed;
			}
		}
	}
}
