/// <summary>
/// Four attack priorities, from SMALL (0) to NO_MATTER (3).
/// </summary>
public enum AttackPrio
{
	SMALL, MEDIUM, HIGH, NO_MATTER
}
