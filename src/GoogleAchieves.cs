/// <summary>
/// Eleven achievement identifiers numbered from 1, so BAD_DAY is 1 and GRAND_ADMIRAL is 11.
/// </summary>
public enum GoogleAchieves
{
	BAD_DAY = 1,
	KILLSTREAK,
	CONSTELLATION,
	WASNT_ME,
	DOMINANT_STRATEGY,
	GRIM_REAPER,
	TACTICAL_GENIUS,
	SMALL_AND_DEADLY,
	OL_GOOD_GAS,
	TECH_SUPREMACY,
	GRAND_ADMIRAL
}
