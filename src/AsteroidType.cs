/// <summary>
/// Three asteroid sizes: small, medium and big, with ordinals 0 to 2.
/// </summary>
public enum AsteroidType
{
	SMALL_ASTEROID, MEDIUM_ASTEROID, BIG_ASTEROID
}
