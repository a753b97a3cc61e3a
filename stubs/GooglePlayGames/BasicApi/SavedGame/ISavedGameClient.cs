// Stand-in for GooglePlayGames.BasicApi.SavedGame.ISavedGameClient: opening, reading, writing and deleting saved games in the cloud.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient
    {
        /// <summary>Opens the saved game, making an empty one when it is missing and p_createIfMissing is set.</summary>
        void OpenWithManualConflictResolution(string p_filename, DataSource p_source, bool p_createIfMissing,
            ConflictCallback p_conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> p_completedCallback);

        void ReadBinaryData(ISavedGameMetadata p_game, Action<SavedGameRequestStatus, byte[]> p_callback);

        void CommitUpdate(ISavedGameMetadata p_game, SavedGameMetadataUpdate p_update, byte[] p_data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> p_callback);

        void Delete(ISavedGameMetadata p_game);

        void ShowSelectSavedGameUI(string p_title, uint p_maxDisplayed, bool p_showCreate, bool p_showDelete,
            Action<SelectUIStatus, ISavedGameMetadata> p_callback);
    }
}
