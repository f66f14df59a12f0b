using System.Collections.Generic;
using UnityEngine;

// Dogfight skirmish ranks (stars needed, ship unlocked) and the fighters a dogfight fleet is drawn from.
public class DogfightSkirmishStorage
{
	const string ISSUE = "Campaign missions, fleet set-up, skirmish and dogfight lobbies, loading a battle";
	private static DogfightSkirmishStorage instance = null;

	public class RankData
	{
		public int starsToEarn;
		public int rankId;
		public int shipUnlocked;
	}

	public class ShipData
	{
		public string name;
		public GameObject prefab;
	}

	public static class StaticData
	{
		public static RankData[] ranks;
		public static List<ShipData> ships = new List<ShipData>();
	}

	public static DogfightSkirmishStorage getInstance()
	{
		if (instance == null)
			instance = new DogfightSkirmishStorage();
		return instance;
	}

	public string getAvailableShipsString(int rank) { throw new System.NotImplementedException(ISSUE); }
}
