/*
 * Holds the same thirteen identifiers, under the same names and with the same values, as
 * com.bravovel.startactics, but in the com.tiempo namespace and the class spacetactics.
 */
namespace com.tiempo{

    /// <summary>
    /// Because this is a separate class, changing a value here leaves startactics unchanged;
    /// callers get whichever set their using directive or qualified name picks.
    /// </summary>
    public static class spacetactics
    {
        public const string achievement_bad_day = "ACHIEVEMENT_ID_BAD_DAY";
        public const string achievement_killstreak = "ACHIEVEMENT_ID_KILLSTREAK";
        public const string achievement_constellation = "ACHIEVEMENT_ID_CONSTELLATION";
        /// <summary>
        /// This is one of two leaderboard entries, with leaderboard_skirmish_stars further down;
        /// the other eleven are achievements.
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
        /// A new identifier added here must also go into startactics to keep the two sets matching.
        /// </summary>
        public const string achievement_grand_admiral = "ACHIEVEMENT_ID_GRAND_ADMIRAL";
    }
}
