namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Values start at 1 and none is 0, so a default-initialised QuestState matches no member;
    /// compare only with named values.
    /// </summary>
    public enum QuestState
    {
        Upcoming = 1,
        Open = 2,
        Accepted = 3,
        /// <summary>
        /// Completed, Expired and Failed follow Accepted, while Upcoming and Open come before it.
        /// </summary>
        Completed = 4,
        Expired = 5,
        Failed = 6
    }

    /// <summary>
    /// Also starts at 1; the order runs from NotStarted through CompletedNotClaimed to Claimed.
    /// </summary>
    public enum MilestoneState
    {
        NotStarted = 1,
        NotCompleted = 2,
        CompletedNotClaimed = 3,
        Claimed = 4
    }

    /// <summary>The status of the QuestManager.Accept call</summary>
    public enum QuestAcceptStatus
    {
        /// <summary>The quest was accepted.</summary>
        Success = 0,
        /// <summary>The accept failed due to invalid arguments.</summary>
        BadInput = 1,
        /// <summary>The accept failed due to an internal error.</summary>
        InternalError = 2,
        /// <summary>The accept failed because the player is not authorized.</summary>
        NotAuthorized = 3,
        /// <summary>The accept failed due to a timeout.</summary>
        Timeout = 4,
        /// <summary>The indicated quest was no longer available.</summary>
        QuestNoLongerAvailable = 5,
        /// <summary>The indicated quest was not started.</summary>
        QuestNotStarted = 6,
    }

    /// <summary>Status of a claim milestone operation.</summary>
    public enum QuestClaimMilestoneStatus
    {
        /// <summary>The quest milestone was claimed.</summary>
        Success = 0,
        /// <summary>The claim failed due to invalid arguments.</summary>
        BadInput = 1,
        /// <summary>The claim failed due to an internal error.</summary>
        InternalError = 2,
        /// <summary>The claim failed because the user is not authorized.</summary>
        NotAuthorized = 3,
        /// <summary>The claim failed due to a timeout.</summary>
        Timeout = 4,
        /// <summary>The milestone has already been claimed for the player.</summary>
        MilestoneAlreadyClaimed = 5,
        /// <summary>The indicated milestone was not able to be claimed. It may be because it
        /// was not completed or another error occurred.</summary>
        MilestoneClaimFailed = 6,
    }
}
