/// <summary>
/// Six string constants: one named as a leaderboard and five named as achievements, each holding an
/// identifier string. Being const, each value is copied into any code that uses it at compile time.
/// </summary>
public static class GPGSIds
{
    public const string achievement_achievement2 = "YOUR_ACHIEVEMENT_2_ID";
    public const string leaderboard_high_score = "YOUR_LEADERBOARD_HIGH_SCORE_ID";
    public const string achievement_achievement_4 = "YOUR_ACHIEVEMENT_4_ID";
    public const string achievement_achievement_5 = "YOUR_ACHIEVEMENT_5_ID";
    public const string achievement_achievement_3 = "YOUR_ACHIEVEMENT_3_ID";
    public const string achievement_achievement1 = "YOUR_ACHIEVEMENT_1_ID";
}
