/// <summary>
/// Nine bullet types, including numbered variants of the small, mid and large guns.
/// </summary>
public enum BulletType
{
	GUN_SMALL_BULLET, GUN_MID_BULLET, GUN_LARGE_BULLET, GUN_BATTLECRUISER_BULLET, GUN_CORVETTE_BULLET, GUN_SMALL_BULLET2, GUN_MID_BULLET2, GUN_LARGE_BULLET2, GUN_SMALL_BULLET3
}
