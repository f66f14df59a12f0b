using UnityEngine;

// Pools and fires the gun bullets of both sides.
public class BulletPoolManager
{
	const string ISSUE = "Battle: prewarp, turns, ships, guns, missiles, end of battle";
	private static BulletPoolManager instance = null;

	public static BulletPoolManager getInstance()
	{
		if (instance == null)
			instance = new BulletPoolManager();
		return instance;
	}

	public void createPoolObjs(BulletType type, int count) { throw new System.NotImplementedException(ISSUE); }

	public void shotBullet(BulletSide side, GameObject shooter, Vector2 from, Vector3 to, int dmgMin, int dmgMax, float speed,
		BulletType type, float range, float dispersion, Templates.GunTemplate gun, bool canCauseDefect)
	{
		throw new System.NotImplementedException(ISSUE);
	}
}
