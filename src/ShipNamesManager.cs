using System.Collections.Generic;

// Hands out ship names: friendly names not yet reserved by the player's hangar, and enemy names.
public class ShipNamesManager
{
	private static ShipNamesManager instance = null;

	public static ShipNamesManager GetInstance()
	{
		if (instance == null)
			instance = new ShipNamesManager();
		return instance;
	}

	public void ReserveNames(List<string> names) { throw new System.NotImplementedException("Expeditions end to end, with the paid expansion and rewarded ads"); }
	public string GetNameFriendly() { throw new System.NotImplementedException("Expeditions end to end, with the paid expansion and rewarded ads"); }
	public string GetNameEnemy() { throw new System.NotImplementedException("Battle: prewarp, turns, ships, guns, missiles, end of battle"); }
	public void Reset() { throw new System.NotImplementedException("Expeditions end to end, with the paid expansion and rewarded ads"); }
}
