using System.Collections.Generic;
using UnityEngine;

// Pools and launches the rockets, torpedoes, zonds, gas clouds and mines of both sides.
public class MisslePoolManager
{
	public const float ECM_RANGE_SQR = 400.0f;   // for ships without NearMisslesRangeSqr
	public const float GAS_BACK_DIST = 3.0f;
	public const float MINE_SIDE_DIST = 1.0f;

	private static MisslePoolManager instance = null;
	private List<MissleBehaviour> pool = new List<MissleBehaviour>();

	public static MisslePoolManager getInstance()
	{
		if (instance == null)
			instance = new MisslePoolManager();
		return instance;
	}

	// Every ship adds the missiles its abilities need
	public void createPoolObjects(MissleSide side, MissleType type, int count)
	{
		// missiles of an earlier battle went with its scene
		pool.RemoveAll(m => m == null);
		for (int i = 0; i < count; i++)
			newMissle(side, type);
	}

	private MissleBehaviour newMissle(MissleSide side, MissleType type)
	{
		GameObject go = new GameObject(type.ToString().ToLower() + "_" + side.ToString().ToLower());
		if (type == MissleType.ROCKET) go.tag = TagsStorage.ROCKET_TAG;
		else if (type == MissleType.THORPEDE) go.tag = TagsStorage.THORPEDE_TAG;
		else if (type == MissleType.ZOND) go.tag = side == MissleSide.ENEMY ? TagsStorage.ZOND_ENEMY_TAG : TagsStorage.ZOND_FRIENDLY_TAG;
		if (type == MissleType.ROCKET || type == MissleType.THORPEDE || type == MissleType.ZOND)
		{
			// what an asteroid meets (Asteroid)
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<CircleCollider2D>().radius = 0.2f;
		}
		go.SetActive(false);
		MissleBehaviour m = go.AddComponent<MissleBehaviour>();
		m.side = side;
		m.type = type;
		pool.Add(m);
		return m;
	}

	private void launch(MissleSide side, MissleType type, MonoBehaviour owner, Vector2 pos, Vector2 dir)
	{
		MissleBehaviour m = pool.Find(x => x != null && x.side == side && x.type == type && !x.gameObject.activeSelf);
		if (m == null)
			m = newMissle(side, type);
		m.Launch(owner, pos, dir);
	}

	// The ship's nose direction (TagsStorage.oneVec turned as the ship)
	private Vector2 forward(MonoBehaviour owner)
	{
		return ((Vector2)(owner.transform.rotation * TagsStorage.oneVec)).normalized;
	}

	private Vector2 launchPos(MonoBehaviour owner)
	{
		GameObject p = owner is EnemySpaceship ? (owner as EnemySpaceship).MissleLaunchPos : (owner as FriendlySpaceship).MissleLaunchPos;
		return (p != null ? p : owner.gameObject).transform.position;
	}

	public void LaunchZond(MissleSide side, MonoBehaviour owner) { launch(side, MissleType.ZOND, owner, launchPos(owner), forward(owner)); }
	public void LaunchRocket(MissleSide side, MonoBehaviour owner) { launch(side, MissleType.ROCKET, owner, launchPos(owner), forward(owner)); }
	public void LaunchThorpede(MissleSide side, MonoBehaviour owner) { launch(side, MissleType.THORPEDE, owner, launchPos(owner), forward(owner)); }

	// The cloud stays behind the ship
	public void LaunchGas(MissleSide side, MonoBehaviour owner)
	{
		launch(side, MissleType.GAS, owner, (Vector2)owner.transform.position - forward(owner) * GAS_BACK_DIST, Vector2.zero);
	}

	// A mine is dropped to the left or right (direction ±1) and stays there
	public void LaunchMine(MissleSide side, MonoBehaviour owner, int direction)
	{
		Vector2 f = forward(owner);
		launch(side, MissleType.MINES, owner, (Vector2)owner.transform.position + new Vector2(-f.y, f.x) * direction * MINE_SIDE_DIST, Vector2.zero);
	}

	// Electronic countermeasures: the other side's missiles near the ship blow up (gas clouds stay)
	public void ECM_DestroyAllNearbyMissles(GameObject ship)
	{
		EnemySpaceship es = ship.GetComponent<EnemySpaceship>();
		MissleSide hostile = es != null ? MissleSide.FRIENDLY : MissleSide.ENEMY;
		float rangeSqr = es != null ? es.NearMisslesRangeSqr : ECM_RANGE_SQR;
		foreach (MissleBehaviour m in pool)
		{
			if (m != null && m.gameObject.activeSelf && m.side == hostile && m.type != MissleType.GAS
				&& ((Vector2)(m.transform.position - ship.transform.position)).sqrMagnitude < rangeSqr)
				m.Boom();
		}
	}

	// The side's probes in flight
	public List<MissleBehaviour> getZonds(MissleSide side)
	{
		return pool.FindAll(m => m != null && m.gameObject.activeSelf && m.side == side && m.type == MissleType.ZOND);
	}

	// The nearest player's rocket or torpedo within radius of the ship, or null
	public MissleBehaviour getNearbyFriendlyRocketOrThorpede(GameObject ship, float radius)
	{
		MissleBehaviour best = null;
		float bestSqr = radius * radius;
		foreach (MissleBehaviour m in pool)
		{
			if (m == null || !m.gameObject.activeSelf || m.side != MissleSide.FRIENDLY || (m.type != MissleType.ROCKET && m.type != MissleType.THORPEDE))
				continue;
			float d = ((Vector2)(m.transform.position - ship.transform.position)).sqrMagnitude;
			if (d < bestSqr)
			{
				best = m;
				bestSqr = d;
			}
		}
		return best;
	}
}
