/// <summary>
/// Which side owns a missile; NEUTRAL map objects hit ships of both sides.
/// </summary>
public enum MissleSide
{
	FRIENDLY, ENEMY, NEUTRAL
}
