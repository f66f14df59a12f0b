using System.Collections.Generic;
using UnityEngine;

// Runs the warp-in of the registered ships at the start of a battle.
public class PrewarpManager
{
	private static PrewarpManager instance = null;

	public static PrewarpManager getInstance()
	{
		if (instance == null)
			instance = new PrewarpManager();
		return instance;
	}

	public void RegisterShip(EnemySpaceship ship) { throw new System.NotImplementedException("Battle: prewarp, turns, ships, guns, missiles, end of battle"); }
}
