/// <summary>
/// Bullet owner values: FRIENDLY is 0 and ENEMY is 1.
/// </summary>
public enum BulletSide
{
	FRIENDLY, ENEMY
}
