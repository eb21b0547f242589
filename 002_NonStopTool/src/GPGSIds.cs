/// <summary>
/// Names the achievement and leaderboard identifiers as string constants so callers can refer to
/// them by symbol: nine achievements, one for each level attained from 2 through 10, and one
/// leaderboard for live days.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Numbering starts at level 2; there is no level 1 achievement.
    /// </summary>
    public const string achievement_level_attainment_level_2    = "YOUR_ACHIEVEMENT_ID_LEVEL_2";
    public const string achievement_level_attainment_level_3    = "YOUR_ACHIEVEMENT_ID_LEVEL_3";
    public const string achievement_level_attainment_level_4    = "YOUR_ACHIEVEMENT_ID_LEVEL_4";
    public const string achievement_level_attainment_level_5    = "YOUR_ACHIEVEMENT_ID_LEVEL_5";
    public const string achievement_level_attainment_level_6    = "YOUR_ACHIEVEMENT_ID_LEVEL_6";
    public const string achievement_level_attainment_level_7    = "YOUR_ACHIEVEMENT_ID_LEVEL_7";
    public const string achievement_level_attainment_level_8    = "YOUR_ACHIEVEMENT_ID_LEVEL_8";
    public const string achievement_level_attainment_level_9    = "YOUR_ACHIEVEMENT_ID_LEVEL_9";
    public const string achievement_level_attainment_level_10   = "YOUR_ACHIEVEMENT_ID_LEVEL_10";
    public const string leaderboard_live_day                    = "YOUR_LEADERBOARD_ID_LIVE_DAY";
}
