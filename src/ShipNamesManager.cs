/*
 * Names friendly ships from the first free list entry, skipping names in the reserved set, which
 * ReserveNames fills and which grows with every handout. Once all twenty are taken, a random list
 * name gets a number based on the reserved count. Enemy names cycle through their list by a
 * counter, with a round number added after the first pass.
 */
using System.Collections.Generic;
using UnityEngine;

// Hands out ship names: friendly names not yet reserved by the player's hangar, and enemy names.
public class ShipNamesManager
{
	private static ShipNamesManager instance = null;

	private static readonly string[] friendlyNames =
	{
		"Valiant", "Resolute", "Dauntless", "Intrepid", "Vigilant", "Steadfast", "Endeavour", "Relentless",
		"Defiant", "Invincible", "Audacious", "Tenacious", "Indomitable", "Courageous", "Triumph", "Guardian",
		"Sentinel", "Warden", "Paladin", "Lionheart"
	};

	private static readonly string[] enemyNames =
	{
		"Marauder", "Reaver", "Ravager", "Plunderer", "Corsair", "Buccaneer", "Scourge", "Harbinger",
		"Butcher", "Jackal", "Vulture", "Hyena", "Serpent", "Widow", "Blight", "Havoc"
	};

	private List<string> reserved = new List<string>();
	private int enemyNext;

	public static ShipNamesManager GetInstance()
	{
		if (instance == null)
			instance = new ShipNamesManager();
		return instance;
	}

	public void ReserveNames(List<string> names)
	{
		foreach (string n in names)
			if (!reserved.Contains(n))
				reserved.Add(n);
	}

	// a name no hangar ship has; when all are taken, a numbered one
	public string GetNameFriendly()
	{
		foreach (string n in friendlyNames)
			if (!reserved.Contains(n))
			{
				reserved.Add(n);
				return n;
			}
		// With only the twenty list names reserved, the count is 20, so this gives a name like
		// "Warden 21".
		string name = friendlyNames[Random.Range(0, friendlyNames.Length)] + " " + (reserved.Count + 1);
		reserved.Add(name);
		return name;
	}

	public string GetNameEnemy()
	{
		string name = enemyNames[enemyNext % enemyNames.Length];
		// For example, counter 16 gives "Marauder 2" and counter 33 gives "Reaver 3".
		if (enemyNext >= enemyNames.Length)
			name += " " + (enemyNext / enemyNames.Length + 1);
		enemyNext++;
		return name;
	}

	public void Reset()
	{
		// Clears only the friendly reservations; the enemy counter keeps running.
		reserved.Clear();
	}
}
