// Stand-in for the games service: saved-game slots by name, kept in the service's SavedGameSlots.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public class SavedGameClient : ISavedGameClient
	{
		PlayGamesPlatform _platform;

		public SavedGameClient(PlayGamesPlatform platform)
		{
			_platform = platform;
		}

		/// <summary>
		/// Opens the slot with that name, creating an empty one if there is none. There is only one
		/// copy of each slot, so there is never a conflict to resolve.
		/// </summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!_platform.localUser.authenticated)
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}

			// Only a null or empty name is refused in this stub, unlike the plugin, which also
			// rejects names that break its rule on allowed characters and length.
			if (string.IsNullOrEmpty(filename))
			{
				callback(SavedGameRequestStatus.BadInputError, null);
				return;
			}

			SavedGameMetadata slot;
			if (!_platform.SavedGameSlots.TryGetValue(filename, out slot))
			{
				slot = new SavedGameMetadata(filename);
				_platform.SavedGameSlots[filename] = slot;
				PlayGamesPlatform.Log("saved game " + filename + " created");
			}

			callback(SavedGameRequestStatus.Success, slot);
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			if (!_platform.localUser.authenticated)
			{
				completedCallback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}

			// Here and in CommitUpdate the slot is found by filename alone in this stub, unlike
			// the plugin, which answers BadInputError for metadata that is not open.
			SavedGameMetadata slot = FindSlot(metadata);
			if (slot == null)
			{
				completedCallback(SavedGameRequestStatus.BadInputError, null);
				return;
			}

			completedCallback(SavedGameRequestStatus.Success, Copy(slot.Data));
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!_platform.localUser.authenticated)
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}

			SavedGameMetadata slot = FindSlot(metadata);
			if (slot == null || updatedBinaryData == null)
			{
				callback(SavedGameRequestStatus.BadInputError, null);
				return;
			}

			slot.Data = Copy(updatedBinaryData);
			if (updateForMetadata != null)
			{
				if (updateForMetadata.IsPlayedTimeUpdated)
				{
					slot.TotalTimePlayed = updateForMetadata.UpdatedPlayedTime;
				}

				if (updateForMetadata.IsDescriptionUpdated)
				{
					slot.Description = updateForMetadata.UpdatedDescription;
				}
			}

			PlayGamesPlatform.Log("saved game " + slot.Filename + " written, " + slot.Data.Length + " bytes");
			callback(SavedGameRequestStatus.Success, slot);
		}

		/// <summary>
		/// The screen is shown and the player closes it without picking.
		/// </summary>
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			if (!_platform.localUser.authenticated)
			{
				callback(SelectUIStatus.AuthenticationError, null);
				return;
			}

			PlayGamesPlatform.Log("saved games screen \"" + uiTitle + "\" shown, then closed by the player");
			callback(SelectUIStatus.UserClosedUI, null);
		}

		SavedGameMetadata FindSlot(ISavedGameMetadata metadata)
		{
			SavedGameMetadata slot = null;
			if (metadata != null && metadata.Filename != null)
			{
				_platform.SavedGameSlots.TryGetValue(metadata.Filename, out slot);
			}

			return slot;
		}

		static byte[] Copy(byte[] data)
		{
			if (data == null)
			{
				return new byte[0];
			}

			byte[] copy = new byte[data.Length];
			Array.Copy(data, copy, data.Length);
			return copy;
		}
	}
}
