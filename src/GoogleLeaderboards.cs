/// <summary>
/// Leaderboard identifiers numbered from 1: SKIRMISH_STARS is 1 and SKIRMISH_WINSTREAK is 2.
/// </summary>
public enum GoogleLeaderboards
{
	SKIRMISH_STARS = 1, SKIRMISH_WINSTREAK
}
