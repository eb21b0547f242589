/*
 * Saved-game client contract: a file is opened either with an automatic strategy or with a
 * conflict callback, and the metadata that comes back is then read, committed or deleted. Results
 * arrive through callbacks carrying a SavedGameRequestStatus. Listing saved games and a selection
 * UI are also offered.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{

    /// <summary>
    /// Receives the metadata and bytes of both conflicting versions, plus the resolver through
    /// which the choice is reported.
    /// </summary>
    public delegate void ConflictCallback(
        IConflictResolver resolver,
        ISavedGameMetadata original, byte[] originalData,
        ISavedGameMetadata unmerged, byte[] unmergedData);

    /// <summary>
    /// Success is the only positive value and every error is negative, so a sign test separates
    /// them.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        // Success
        Success = 1,

        // Errors
        TimeoutError = -1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4
    }
    
    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
                                                ConflictResolutionStrategy resolutionStrategy,
                                                Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Unlike the automatic form, conflicts go to conflictCallback and the final outcome goes
        /// to completedCallback.
        /// </summary>
        void OpenWithManualConflictResolution(string filename, DataSource source,
                                             bool prefetchDataOnConflict, ConflictCallback conflictCallback,
                                             Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        
        void ReadBinaryData(ISavedGameMetadata metadata,
                           Action<SavedGameRequestStatus, byte[]> completedCallback);

        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames,
                                  bool showCreateSaveUI, bool showDeleteSaveUI,
                                  Action<SelectUIStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Writes new bytes together with a metadata update and hands the resulting metadata to the
        /// callback.
        /// </summary>
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
                         byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void FetchAllSavedGames(DataSource source,
                               Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

        void Delete(ISavedGameMetadata metadata);
    }
}
