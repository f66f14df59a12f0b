using System.Collections.Generic;
using UnityEngine;

// Dogfight skirmish ranks (stars needed, ship unlocked) and the fighters a dogfight fleet is drawn from.
public class DogfightSkirmishStorage
{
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

	// stars needed for each rank (the debug ladder in HelpMenuController.skirmishAddLevel steps through 0, 20, 70, 170)
	static readonly int[] stars = { 0, 20, 70, 110, 170 };
	// the fighters, in the order the ranks unlock them: fighter, scout, heavy fighter, disc fighter, shielded fighter
	static readonly int[] fighters = { 11, 12, 10, 13, 14 };

	private DogfightSkirmishStorage()
	{
		StaticData.ships.Clear();
		StaticData.ranks = new RankData[stars.Length];
		for (int r = 0; r < stars.Length; r++)
		{
			GameObject prefab = Templates.getInstance().GetShipPrefab(fighters[r]);
			StaticData.ships.Add(new ShipData { name = SkirmishStorage.ShipName(prefab), prefab = prefab });
			StaticData.ranks[r] = new RankData { starsToEarn = stars[r], rankId = r, shipUnlocked = r };
		}
	}

	public static DogfightSkirmishStorage getInstance()
	{
		if (instance == null)
			instance = new DogfightSkirmishStorage();
		return instance;
	}

	// the fighters of the ranks below the given one
	public string getAvailableShipsString(int rank)
	{
		List<string> names = new List<string>();
		for (int r = 0; r < rank && r < StaticData.ranks.Length; r++)
			names.Add(StaticData.ships[StaticData.ranks[r].shipUnlocked].name);
		return string.Join("\n", names);
	}
}
