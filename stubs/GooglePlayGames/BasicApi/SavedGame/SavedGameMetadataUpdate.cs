// Stand-in for the games service: the metadata changes a commit makes, made with its Builder.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public class SavedGameMetadataUpdate
	{
		public bool IsDescriptionUpdated = false;
		public string UpdatedDescription = null;
		public bool IsPlayedTimeUpdated = false;
		public TimeSpan UpdatedPlayedTime = TimeSpan.Zero;

		/// <summary>
		/// Only description and played time can be set in this stub; the plugin's builder also
		/// takes a cover image.
		/// </summary>
		public class Builder
		{
			SavedGameMetadataUpdate _update = new SavedGameMetadataUpdate();

			public Builder WithUpdatedDescription(string description)
			{
				_update.IsDescriptionUpdated = true;
				_update.UpdatedDescription = description;
				return this;
			}

			public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
			{
				_update.IsPlayedTimeUpdated = true;
				_update.UpdatedPlayedTime = playedTime;
				return this;
			}

			public SavedGameMetadataUpdate Build()
			{
				SavedGameMetadataUpdate built = new SavedGameMetadataUpdate();
				built.IsDescriptionUpdated = _update.IsDescriptionUpdated;
				built.UpdatedDescription = _update.UpdatedDescription;
				built.IsPlayedTimeUpdated = _update.IsPlayedTimeUpdated;
				built.UpdatedPlayedTime = _update.UpdatedPlayedTime;
				return built;
			}
		}
	}
}
