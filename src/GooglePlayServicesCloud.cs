/*
 * Reads and writes one saved-game slot through the Play Games saved-game client, reached through a
 * scene singleton. Opening, loading and saving each open the same fixed file name with automatic
 * conflict resolution that keeps the copy with the longest playtime. Loading and saving then chain
 * a read or a commit onto that open. Each public call stores its caller's delegate in a field, and
 * a completion handler later answers that delegate with a reduced result: a flag, a byte array, or
 * a flag with time and description. Only one request of each kind is tracked at a time, so a newer
 * call of the same kind replaces the stored delegate before the older one is answered.
 */
using UnityEngine;
using System;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GooglePlayServicesCloud : MonoBehaviour
{
    #region Singleton

    private static GooglePlayServicesCloud _instance;
    /// <summary>
    /// The component is looked up in the scene on first access and cached. FindObjectOfType gives
    /// null when none exists, so Instance stays null until one is present.
    /// </summary>
    public static GooglePlayServicesCloud Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<GooglePlayServicesCloud>();

            return _instance;
        }
    }

    #endregion

    /// <summary>
    /// Holds the bytes of the last successful read; a failed read leaves it unchanged.
    /// </summary>
    private byte[] _data;
    /// <summary>
    /// Metadata from the last OpenSavedGame answer, which may be null when the open failed.
    /// </summary>
    private ISavedGameMetadata _game;
    private bool _haveGameSaved = false;

    private isSavedGameDelegate _isSavedGameDelegate = null;
    private getArraySavedDelegate _getArraySavedDelegate = null;
    private getSaveGameDelegate _getSaveGameDelegate = null;

    #region game search

    public void OpenSavedGame(isSavedGameDelegate pIsSavedGameDelegate)
    {
        _isSavedGameDelegate = pIsSavedGameDelegate;

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // Load and save open this same name, so all three operations work on one slot.
        // ReadCacheOrNetwork allows an answer from the device cache.
        savedGameClient.OpenWithAutomaticConflictResolution("FilenameSaved", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
    }

    void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        _game = game;

        // Success depends on the status alone. When game is null, the delegate receives
        // TimeSpan.MinValue and a null description.
        _isSavedGameDelegate(status == SavedGameRequestStatus.Success, game != null ? game.TotalTimePlayed : TimeSpan.MinValue, game != null ? game.Description : null);
    }

    #endregion

    #region game data read

    /// <summary>
    /// The read happens only after a fresh open, because ReadBinaryData needs the metadata that the
    /// open returns.
    /// </summary>
    public void LoadGameData(getArraySavedDelegate pGetArraySavedDelegate)
    {
        _getArraySavedDelegate = pGetArraySavedDelegate;

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.OpenWithAutomaticConflictResolution("FilenameSaved", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
            (SavedGameRequestStatus status, ISavedGameMetadata game) =>
            {
                // A failed open is answered as a failed read.
                if (status == SavedGameRequestStatus.Success)
                    savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
                else
                    OnSavedGameDataRead(status, null);
            }
            );
    }

    #endregion

    /// <summary>
    /// Reached from ReadBinaryData and directly from LoadGameData's open handler.
    /// _getArraySavedDelegate must already be set, which LoadGameData does before opening.
    /// </summary>
    public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            _data = data;
            _getArraySavedDelegate(_data);
        }
        else
        {
            // On failure the stored data keeps its previous value and the callback gets null.
            _getArraySavedDelegate(null);
        }
    }

    #region game save

    /// <summary>
    /// The metadata update writes the given playtime and description. GooglePlayServicesSavedGames
    /// passes a date string as the description and reads it back from the open result.
    /// </summary>
    public void SaveGame(byte[] savedData, TimeSpan totalPlaytime, string description, getSaveGameDelegate pGetSaveGameDelegate)
    {
        _getSaveGameDelegate = pGetSaveGameDelegate;
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.OpenWithAutomaticConflictResolution("FilenameSaved", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
            (SavedGameRequestStatus status, ISavedGameMetadata game) =>
            {
                // The update is built before the status check, but it is used only when the open
                // succeeded.
                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
                builder = builder
                    .WithUpdatedPlayedTime(totalPlaytime)
                    .WithUpdatedDescription(description);


                SavedGameMetadataUpdate updatedMetadata = builder.Build();
                // A failed open is answered as a failed write.
                if (status == SavedGameRequestStatus.Success)
                    savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
                else
                    OnSavedGameWritten(status, game);
            }
            );
    }

    /// <summary>
    /// Shrinks the write status to a single flag, so the caller cannot tell a failed open from a
    /// failed commit.
    /// </summary>
    void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            _getSaveGameDelegate(true);
        }
        else
        {
            _getSaveGameDelegate(false);
        }
    }

    #endregion

    #region game UI

    public void ShowSavedGames()
    {
        // The picker lists up to five saves, offers no option to create one, and allows deleting.
        uint maxNumToDisplay = 5;
        bool showCreateSaveUI = false;
        bool showDeleteSaveOption = true;

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ShowSelectSavedGameUI("Select saved game",
            maxNumToDisplay,
            showCreateSaveUI,
            showDeleteSaveOption,
            OnSavedGameSelected);
    }

    public void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
    {
        if (status == SelectUIStatus.SavedGameSelected)
        {

        }
        else {
        }
    }

    #endregion

    /// <summary>
    /// Receives the read bytes, or null when the open or the read failed.
    /// </summary>
    public delegate void getArraySavedDelegate(byte[] pValue);
    public delegate void getSaveGameDelegate(bool pValue);
    /// <summary>
    /// Receives the success flag, total played time and description from opening the slot.
    /// </summary>
    public delegate void isSavedGameDelegate(bool pValue, TimeSpan pTime, string Description);


    #region destroy

    /// <summary>
    /// The static reference is cleared only when it points at this object, so the next Instance
    /// access searches the scene again.
    /// </summary>
    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    #endregion
}
