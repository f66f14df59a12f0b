using UnityEngine;

// Pools and launches the rockets, torpedoes, zonds, gas clouds and mines of both sides.
public class MisslePoolManager
{
	const string ISSUE = "Battle: prewarp, turns, ships, guns, missiles, end of battle";
	private static MisslePoolManager instance = null;

	public static MisslePoolManager getInstance()
	{
		if (instance == null)
			instance = new MisslePoolManager();
		return instance;
	}

	public void createPoolObjects(MissleSide side, MissleType type, int count) { throw new System.NotImplementedException(ISSUE); }
	public void LaunchZond(MissleSide side, MonoBehaviour owner) { throw new System.NotImplementedException(ISSUE); }
	public void LaunchRocket(MissleSide side, MonoBehaviour owner) { throw new System.NotImplementedException(ISSUE); }
	public void LaunchThorpede(MissleSide side, MonoBehaviour owner) { throw new System.NotImplementedException(ISSUE); }
	public void LaunchGas(MissleSide side, MonoBehaviour owner) { throw new System.NotImplementedException(ISSUE); }
	public void LaunchMine(MissleSide side, MonoBehaviour owner, int direction) { throw new System.NotImplementedException(ISSUE); }
	public void ECM_DestroyAllNearbyMissles(GameObject ship) { throw new System.NotImplementedException(ISSUE); }
	public MissleBehaviour getNearbyFriendlyRocketOrThorpede(GameObject ship, float radius) { throw new System.NotImplementedException(ISSUE); }
}
