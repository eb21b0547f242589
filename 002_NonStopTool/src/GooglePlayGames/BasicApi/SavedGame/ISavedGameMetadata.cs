/*
 * Read-only properties describing one saved game, including whether it is open, its play time and
 * its modification time.
 */
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }

        string Filename { get; }

        string Description { get; }

        string CoverImageURL { get; }

        TimeSpan TotalTimePlayed { get; }

        DateTime LastModifiedTimestamp { get; }
    }

    /// <summary>
    /// Both non-error outcomes are positive and every error is negative, so a sign test separates
    /// them.
    /// </summary>
    public enum SelectUIStatus {
        // Success
        SavedGameSelected = 1,
        UserClosedUI = 2,

        // Errors
        InternalError = -1,
        TimeoutError = -2,
        AuthenticationError = -3,
        BadInputError = -4
    }
}
