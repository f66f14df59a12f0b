/// <summary>
/// Missile kinds; their order indexes MissleBehaviour's speed, damage, radius and lifetime tables.
/// </summary>
public enum MissleType
{
	ROCKET, THORPEDE, GAS, MINES, ZOND
}
