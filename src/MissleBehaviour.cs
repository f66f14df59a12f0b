using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A rocket, torpedo, zond, gas cloud or mine in flight, or a neutral gas field or mine of the expedition map.
public class MissleBehaviour : MonoBehaviour
{
	// by MissleType: ROCKET, THORPEDE, GAS, MINES, ZOND
	public static float[] speeds = { 8f, 5f, 0f, 0f, 6f };
	public static float[] turnSpeeds = { 180f, 90f, 0f, 0f, 0f };   // degrees per second
	public static int[] damages = { 30, 80, 0, 40, 0 };
	public static float[] radiuses = { 1f, 1.2f, 4f, 1.5f, 0f };
	public static float[] lifeTimes = { 6f, 9f, 6f, 1000f, 3f };    // seconds of running turns

	public GameObject owner;
	public MissleSide side;
	public MissleType type;

	private MonoBehaviour ownerShip, target;
	private Vector2 dir;
	private float life;
	private bool armed;
	private List<MonoBehaviour> gassed = new List<MonoBehaviour>();

	public void Launch(MonoBehaviour ship, Vector2 pos, Vector2 direction)
	{
		owner = ship.gameObject;
		ownerShip = ship;
		target = null;
		armed = false;
		dir = direction;
		life = lifeTimes[(int)type];
		transform.position = pos;
		gameObject.SetActive(true);
	}

	void FixedUpdate()
	{
		if (!States.WorldRunning)
			return;
		life -= Time.fixedDeltaTime;
		if (life <= 0 && side != MissleSide.NEUTRAL)   // a map object stays
		{
			Boom();
			return;
		}
		float r = radiuses[(int)type];
		bool hitsEnemies = side == MissleSide.FRIENDLY;

		if (type == MissleType.GAS)
		{
			// the cloud burns the ships of the other side (of both, when neutral) while they are in it
			foreach (MonoBehaviour s in targets())
			{
				bool inside = isAlive(s) && ((Vector2)(s.transform.position - transform.position)).sqrMagnitude < r * r;
				if (inside && !gassed.Contains(s))
				{
					gassed.Add(s);
					gasArea(s, true);
				}
				else if (!inside && gassed.Remove(s))
					gasArea(s, false);
			}
			return;
		}

		// rockets and torpedoes home on the nearest ship of the other side
		if (type == MissleType.ROCKET || type == MissleType.THORPEDE)
		{
			if (target == null || !isAlive(target))
				target = getNearestShip(hitsEnemies, transform.position, 0);
			if (target != null)
			{
				float a = Vector2.SignedAngle(dir, target.transform.position - transform.position);
				float max = turnSpeeds[(int)type] * Time.fixedDeltaTime;
				dir = Quaternion.Euler(0, 0, Mathf.Clamp(a, -max, max)) * dir;
			}
		}
		transform.position += (Vector3)(dir * speeds[(int)type] * Time.fixedDeltaTime);
		if (type == MissleType.ZOND)   // a probe only looks: GameStorage counts what it sees
			return;

		KillType kt = type == MissleType.ROCKET ? KillType.BY_ROCKET : type == MissleType.THORPEDE ? KillType.BY_THORPEDE : KillType.BY_MINE;
		MonoBehaviour hit = side != MissleSide.NEUTRAL ? getNearestShip(hitsEnemies, transform.position, r)
			: getNearestShip(true, transform.position, r) ?? getNearestShip(false, transform.position, r);
		// the owner can run into its own missile once it has left it
		bool nearOwner = ownerShip != null && isAlive(ownerShip) && ((Vector2)(ownerShip.transform.position - transform.position)).sqrMagnitude < r * r;
		armed |= !nearOwner;
		if (hit == null && armed && nearOwner)
		{
			hit = ownerShip;
			kt = KillType.BY_HIMSELF;
		}
		if (hit != null)
		{
			Boom();
			attack(hit, damages[(int)type], gameObject, kt, null);
		}
	}

	public void Boom()
	{
		foreach (MonoBehaviour s in gassed)
			gasArea(s, false);
		gassed.Clear();
		gameObject.SetActive(false);
	}

	public MonoBehaviour OwnerShip { get { return ownerShip; } }

	// the ships of the other side, or of both for a neutral map object
	private IEnumerable<MonoBehaviour> targets()
	{
		if (side != MissleSide.FRIENDLY)
			foreach (MonoBehaviour s in ships(false))
				yield return s;
		if (side != MissleSide.ENEMY)
			foreach (MonoBehaviour s in ships(true))
				yield return s;
	}

	public static IList ships(bool enemies)
	{
		return enemies ? (IList)GameStorage.getInstance().enemyShips : GameStorage.getInstance().friendlyShips;
	}

	// The nearest live ship of a side within radius of pos (at any distance when radius is 0), or null
	public static MonoBehaviour getNearestShip(bool enemies, Vector3 pos, float radius)
	{
		MonoBehaviour best = null;
		float bestSqr = radius > 0 ? radius * radius : float.MaxValue;
		foreach (MonoBehaviour s in ships(enemies))
		{
			float d = ((Vector2)(s.transform.position - pos)).sqrMagnitude;
			if (d < bestSqr && isAlive(s))
			{
				best = s;
				bestSqr = d;
			}
		}
		return best;
	}

	public static bool isAlive(MonoBehaviour s)
	{
		if (s == null || !s.gameObject.activeInHierarchy)
			return false;
		return s is EnemySpaceship ? (s as EnemySpaceship).isAlive() : (s as FriendlySpaceship).isAlive();
	}

	public static void attack(MonoBehaviour s, int dmg, GameObject attacker, KillType type, Defects.Defect defect)
	{
		if (s is EnemySpaceship)
		{
			if (defect != null) (s as EnemySpaceship).Attacked(dmg, attacker, type, defect);
			else (s as EnemySpaceship).Attacked(dmg, attacker, type);
		}
		else if (defect != null) (s as FriendlySpaceship).Attacked(dmg, attacker, type, defect);
		else (s as FriendlySpaceship).Attacked(dmg, attacker, type);
	}

	private void gasArea(MonoBehaviour s, bool enter)
	{
		if (s is EnemySpaceship)
		{
			if (enter) (s as EnemySpaceship).onGasAreaEnter(gameObject);
			else (s as EnemySpaceship).onGasAreaLeave();
		}
		else if (enter) (s as FriendlySpaceship).onGasAreaEnter(gameObject);
		else (s as FriendlySpaceship).onGasAreaLeave();
	}
}
