using System.Collections.Generic;
using UnityEngine;

// Skirmish ranks (stars needed, ships unlocked) and the ships a skirmish fleet is drawn from.
public class SkirmishStorage
{
	const string ISSUE = "Campaign missions, fleet set-up, skirmish and dogfight lobbies, loading a battle";
	private static SkirmishStorage instance = null;

	public class RankData
	{
		public int starsToEarn;
		public int rankId;
		public string ShipsUnlocked;
	}

	public class ShipData
	{
		public int NeededRankID;
		public GameObject prefab;
	}

	public static class StaticData
	{
		public static RankData[] ranks;
		public static List<ShipData> ships = new List<ShipData>();
		public static GameObject AvailableSkirmishContainerPrefab;
	}

	public static SkirmishStorage getInstance()
	{
		if (instance == null)
			instance = new SkirmishStorage();
		return instance;
	}

	public string getAvailableShipsString(int rank) { throw new System.NotImplementedException(ISSUE); }
}
