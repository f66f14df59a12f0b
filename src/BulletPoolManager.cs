using System.Collections.Generic;
using UnityEngine;

// Pools and fires the gun bullets of both sides.
public class BulletPoolManager
{
	private static BulletPoolManager instance = null;
	private Dictionary<BulletType, List<BulletContainer>> pools = new Dictionary<BulletType, List<BulletContainer>>();

	public static BulletPoolManager getInstance()
	{
		if (instance == null)
			instance = new BulletPoolManager();
		return instance;
	}

	// Every ship adds the bullets its guns need
	public void createPoolObjs(BulletType type, int count)
	{
		for (int i = 0; i < count; i++)
			newBullet(type);
	}

	private BulletContainer newBullet(BulletType type)
	{
		List<BulletContainer> pool;
		if (!pools.TryGetValue(type, out pool))
			pools[type] = pool = new List<BulletContainer>();
		// bullets of an earlier battle went with its scene
		pool.RemoveAll(b => b == null);
		GameObject go = new GameObject("bullet_" + type);
		go.SetActive(false);
		BulletContainer bullet = go.AddComponent<BulletContainer>();
		pool.Add(bullet);
		return bullet;
	}

	public void shotBullet(BulletSide side, GameObject shooter, Vector2 from, Vector3 to, int dmgMin, int dmgMax, float speed,
		BulletType type, float range, float dispersion, Templates.GunTemplate gun, bool canCauseDefect)
	{
		List<BulletContainer> pool;
		BulletContainer b = null;
		if (pools.TryGetValue(type, out pool))
			b = pool.Find(x => x != null && !x.gameObject.activeSelf);
		if (b == null)
			b = newBullet(type);

		// aims at a point scattered around the target
		Vector2 aim = (Vector2)to + Random.insideUnitCircle * dispersion;
		b.owner = shooter;
		b.side = side;
		b.dmgMin = dmgMin;
		b.dmgMax = dmgMax;
		b.canCauseDefect = canCauseDefect;
		b.speed = speed;
		b.restRange = range;
		b.dir = (aim - from).normalized;
		b.transform.position = from;
		b.gameObject.SetActive(true);
	}
}
