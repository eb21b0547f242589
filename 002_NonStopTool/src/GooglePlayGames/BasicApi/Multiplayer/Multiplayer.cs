namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Passes the match and whether it should be launched automatically.
    /// </summary>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
