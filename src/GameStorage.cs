using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// The battle manager: loads a battle for each mode, keeps the ship lists and runs the turns.
public class GameStorage : MonoBehaviour
{
	const string LOADING = "Campaign missions, fleet set-up, skirmish and dogfight lobbies, loading a battle";
	const string BATTLE = "Battle: prewarp, turns, ships, guns, missiles, end of battle";
	const string EXPEDITION = "Expeditions end to end, with the paid expansion and rewarded ads";

	private static GameStorage instance = null;

	public ArrayList skirmishFriendlySpawnList = new ArrayList();
	public ArrayList DOGFIGHT_skirmishFriendlySpawnList = new ArrayList();

	public List<EnemySpaceship> enemyShips = new List<EnemySpaceship>();
	public List<FriendlySpaceship> friendlyShips = new List<FriendlySpaceship>();

	public static GameStorage getInstance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GameStorage");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GameStorage>();
		}
		return instance;
	}

	public void loadLevel(int level) { throw new System.NotImplementedException(LOADING); }
	public void loadSkirmish(bool b) { throw new System.NotImplementedException(LOADING); }
	public void loadSkirmishDogfight(bool b) { throw new System.NotImplementedException(LOADING); }
	public void loadExpedition() { throw new System.NotImplementedException(EXPEDITION); }

	public void addToList(EnemySpaceship ship) { throw new System.NotImplementedException(BATTLE); }
	public void removeFromList(EnemySpaceship ship) { throw new System.NotImplementedException(BATTLE); }
	public bool isLastEnemy() { throw new System.NotImplementedException(BATTLE); }
	public FriendlySpaceship getFriendly(int i) { throw new System.NotImplementedException(BATTLE); }
	public EnemySpaceship getEnemy(int i) { throw new System.NotImplementedException(BATTLE); }
	public FriendlySpaceship getNearbyFriendly(EnemySpaceship enemy, ref bool visibleCommon, ref bool visibleInNebula) { throw new System.NotImplementedException(BATTLE); }
	public void launchStep() { throw new System.NotImplementedException(BATTLE); }
	public FriendlySpaceship getPrevFriendlyToFocus() { throw new System.NotImplementedException(BATTLE); }
	public FriendlySpaceship getNextFriendlyToFocus() { throw new System.NotImplementedException(BATTLE); }
	public void setRocketsAndThorpeds() { throw new System.NotImplementedException(BATTLE); }
	public void checkZalpButtonState() { throw new System.NotImplementedException(BATTLE); }
	public void AddActiveMirage(MirageBeh mirage) { throw new System.NotImplementedException(BATTLE); }

	public void Exp_WriteDestroyedShips() { throw new System.NotImplementedException(EXPEDITION); }
	public int CalculateExpeditionRepair() { throw new System.NotImplementedException(EXPEDITION); }
}
