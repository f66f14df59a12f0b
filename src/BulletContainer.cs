using UnityEngine;

// A gun bullet in flight; owner is the ship that fired it, so a kill can be credited.
public class BulletContainer : MonoBehaviour
{
	public const float HIT_RADIUS = 1.0f;
	public const float DEFECT_CHANCE = 0.1f;

	public GameObject owner;
	public BulletSide side;
	public int dmgMin, dmgMax;
	public bool canCauseDefect;
	public Vector2 dir;
	public float speed, restRange;

	// Flies only while the turn runs; hits the first ship of the other side that it comes near
	void FixedUpdate()
	{
		if (!States.WorldRunning)
			return;
		float d = speed * Time.fixedDeltaTime;
		transform.position += (Vector3)(dir * d);
		restRange -= d;

		MonoBehaviour ship = MissleBehaviour.getNearestShip(side == BulletSide.FRIENDLY, transform.position, HIT_RADIUS);
		if (ship != null)
		{
			gameObject.SetActive(false);
			MissleBehaviour.attack(ship, Random.Range(dmgMin, dmgMax + 1), gameObject, KillType.BY_GUN,
				canCauseDefect && Random.value < DEFECT_CHANCE ? Defects.getRandomDefect() : null);
		}
		else if (restRange <= 0)
			gameObject.SetActive(false);
	}
}
