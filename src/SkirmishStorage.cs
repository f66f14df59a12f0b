using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Skirmish ranks (stars needed, ships unlocked) and the ships a skirmish fleet is drawn from.
public class SkirmishStorage
{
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

	// stars needed for each rank (the debug ladder in HelpMenuController.skirmishAddLevel steps through them); rank 12
	// is the top one the lobby reaches, and the lobby reads its threshold as the last but one
	static readonly int[] stars = { 0, 10, 30, 60, 100, 150, 210, 280, 330, 380, 430, 480, 530, 580 };

	// the fleet, one ship a line: class id, rank that brings it
	static readonly int[,] fleet =
	{
		{ 0, 0 }, { 0, 0 }, { 1, 0 }, { 1, 1 }, { 2, 2 }, { 0, 3 }, { 2, 4 }, { 3, 5 },
		{ 1, 6 }, { 3, 7 }, { 4, 8 }, { 2, 9 }, { 3, 10 }, { 4, 11 }, { 3, 12 }
	};

	private SkirmishStorage()
	{
		StaticData.ships.Clear();
		for (int i = 0; i < fleet.GetLength(0); i++)
			StaticData.ships.Add(new ShipData { NeededRankID = fleet[i, 1], prefab = Templates.getInstance().GetShipPrefab(fleet[i, 0]) });

		StaticData.ranks = new RankData[stars.Length];
		for (int r = 0; r < stars.Length; r++)
			StaticData.ranks[r] = new RankData { starsToEarn = stars[r], rankId = r, ShipsUnlocked = getShipsString(r, r + 1) };

		// the lobby's ship card (SkirmishController.FillShipsContainer)
		GameObject card = Host.NewPrefab("AvailableSkirmishContainer", true);
		SkirmishAvailableShipController c = card.AddComponent<SkirmishAvailableShipController>();
		c.back_img = card.AddComponent<Image>();
		GameObject content = new GameObject("content", typeof(RectTransform));
		content.transform.SetParent(card.transform, false);
		c.content_img = content.AddComponent<Image>();
		GameObject label = new GameObject("label", typeof(RectTransform));
		label.transform.SetParent(card.transform, false);
		c.label = label.AddComponent<Text>();
		StaticData.AvailableSkirmishContainerPrefab = card;
	}

	public static SkirmishStorage getInstance()
	{
		if (instance == null)
			instance = new SkirmishStorage();
		return instance;
	}

	// the ships of the ranks below the given one
	public string getAvailableShipsString(int rank)
	{
		return getShipsString(0, rank);
	}

	private static string getShipsString(int fromRank, int toRank)
	{
		List<string> names = new List<string>();
		foreach (ShipData ship in StaticData.ships)
			if (ship.NeededRankID >= fromRank && ship.NeededRankID < toRank)
				names.Add(ShipName(ship.prefab));
		return string.Join("\n", names);
	}

	public static string ShipName(GameObject prefab)
	{
		Templates.PlaneTemplate t = Templates.getInstance().getPlaneTemplate(prefab.GetComponent<FriendlySpaceship>().planeTemplateId);
		return t.classname + "-class " + t.type;
	}
}
