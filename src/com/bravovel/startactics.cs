/*
 * Gathers the achievement and leaderboard identifiers as string constants in one static class, so
 * callers use a named field instead of repeating each literal.
 */
namespace com.bravovel{

    /// <summary>
    /// A static class cannot be instantiated, so members are read as
    /// startactics.achievement_bad_day and so on; const values are copied into each caller when it
    /// is compiled.
    /// </summary>
    public static class startactics
    {
        public const string achievement_bad_day = "ACHIEVEMENT_ID_BAD_DAY";
        public const string achievement_killstreak = "ACHIEVEMENT_ID_KILLSTREAK";
        public const string achievement_constellation = "ACHIEVEMENT_ID_CONSTELLATION";
        /// <summary>
        /// Leaderboard identifiers sit among achievement ones, and only the name prefix and value
        /// prefix tell them apart, so pass the matching kind on.
        /// </summary>
        public const string leaderboard_skirmish_winstreak = "LEADERBOARD_ID_SKIRMISH_WINSTREAK";
        public const string achievement_wasnt_me = "ACHIEVEMENT_ID_WASNT_ME";
        public const string achievement_dominant_strategy = "ACHIEVEMENT_ID_DOMINANT_STRATEGY";
        public const string leaderboard_skirmish_stars = "LEADERBOARD_ID_SKIRMISH_STARS";
        public const string achievement_grim_reaper = "ACHIEVEMENT_ID_GRIM_REAPER";
        public const string achievement_tactical_genius = "ACHIEVEMENT_ID_TACTICAL_GENIUS";
        public const string achievement_small_and_deadly = "ACHIEVEMENT_ID_SMALL_AND_DEADLY";
        public const string achievement_ol_good_gas = "ACHIEVEMENT_ID_OL_GOOD_GAS";
        public const string achievement_tech_supremacy = "ACHIEVEMENT_ID_TECH_SUPREMACY";
        /// <summary>
        /// Each value is a plain string, and nothing here checks it.
        /// </summary>
        public const string achievement_grand_admiral = "ACHIEVEMENT_ID_GRAND_ADMIRAL";
    }
}
