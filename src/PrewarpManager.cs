using System.Collections.Generic;
using UnityEngine;

// Runs the warp-in of the registered ships at the start of a battle.
public class PrewarpManager
{
	private static PrewarpManager instance = null;

	private List<EnemySpaceship> ships = new List<EnemySpaceship>();

	public static PrewarpManager getInstance()
	{
		if (instance == null)
			instance = new PrewarpManager();
		return instance;
	}

	public void RegisterShip(EnemySpaceship ship)
	{
		ships.Add(ship);
	}

	public void Reset()
	{
		ships.Clear();
	}

	/// <summary>One frame of the warp-in; false (after prewarpFinished on every ship) once all ships have arrived.</summary>
	public bool doPrewarp()
	{
		bool inWork = false;
		foreach (EnemySpaceship s in ships)
			if (s != null && s.doPrewarp())
				inWork = true;
		if (inWork)
			return true;
		foreach (EnemySpaceship s in ships)
			if (s != null)
				s.prewarpFinished();
		ships.Clear();
		return false;
	}
}
