public enum MissleSide
{
	FRIENDLY, ENEMY
}
