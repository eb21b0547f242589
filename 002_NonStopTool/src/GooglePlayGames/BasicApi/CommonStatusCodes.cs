/*
 * Enums and a delegate for leaderboard queries, data-source choice, video capture and invitations.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }

    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }

    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly
    }

    /// <summary>
    /// Shown is 1 and the rest follow as 2 to 4, so no member is 0 and a default-initialized field
    /// holds an unnamed value.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        Unknown = -1,
        Shown = 1,
        Started,
        Stopped,
        Dismissed
    }

    public enum VideoCaptureMode
    {
        /// <summary>
        /// File takes 0 implicitly because it follows -1.
        /// </summary>
        Unknown = -1,
        File,
        Stream
    }

    public enum VideoQualityLevel
    {
        Unknown = -1,
        SD = 0,
        HD,
        XHD,
        FullHD
    }

    public delegate void InvitationReceivedDelegate(
        Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
