using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// The battle manager: loads a battle for each mode, keeps the ship lists and runs the turns.
public class GameStorage : MonoBehaviour
{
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
			SceneManager.sceneLoaded += instance.onSceneLoaded;
		}
		return instance;
	}

	// A campaign mission: level is the index into States.currentCampaign.levels; FleetSpawner places the fleet
	// that FleetManager.StartButClick chose.
	public void loadLevel(int level)
	{
		States.battleMode = BattleMode.CAMPAIGN_MODE;
		States.selectedLevel = level;
		loadBattle();
	}

	// A skirmish at the rank the lobby found (States.skirmCurRankId); b: a new battle (else the last fleets again).
	public void loadSkirmish(bool b)
	{
		SkirmishStorage.getInstance();
		States.battleMode = BattleMode.SKIRMISH_MODE;
		FleetManager.ShipIDsList = null;
		if (b)
		{
			States.skirmishTodayPlayed++;
			skirmishFriendlySpawnList.Clear();
			foreach (SkirmishStorage.ShipData ship in SkirmishStorage.StaticData.ships)
				if (ship.NeededRankID <= States.skirmCurRankId)
					skirmishFriendlySpawnList.Add(ship);
		}
		loadBattle();
	}

	// A dogfight skirmish at States.dogfightSkirmCurRankId: a pair of each fighter that the ranks up to it unlock.
	public void loadSkirmishDogfight(bool b)
	{
		DogfightSkirmishStorage.getInstance();
		States.battleMode = BattleMode.SKIRMISH_DOGFIGHT_MODE;
		FleetManager.ShipIDsList = null;
		if (b)
		{
			States.skirmishTodayPlayed++;
			DOGFIGHT_skirmishFriendlySpawnList.Clear();
			for (int r = 0; r <= States.dogfightSkirmCurRankId && r < DogfightSkirmishStorage.StaticData.ranks.Length; r++)
			{
				DOGFIGHT_skirmishFriendlySpawnList.Add(DogfightSkirmishStorage.StaticData.ships[DogfightSkirmishStorage.StaticData.ranks[r].shipUnlocked]);
				DOGFIGHT_skirmishFriendlySpawnList.Add(DogfightSkirmishStorage.StaticData.ships[DogfightSkirmishStorage.StaticData.ranks[r].shipUnlocked]);
			}
		}
		loadBattle();
	}

	// the player's first battle is the tutorial, until finishTutorial saves "tutorialComplete"
	private void loadBattle()
	{
		SceneManager.LoadScene(CloudSavedGames.getInstance().GetInt("tutorialComplete", 0) == 0 ? "tutorial" : "battle");
	}

	private const float ENEMY_DISTANCE = 30f;   // beyond gun range (8-16), within sight (35-45)

	// Called when the "battle" scene has loaded (not in expeditions). Campaign: the enemies of the mission (the
	// friendlies are FleetSpawner's). Skirmish and dogfight: the friendly spawn list, and its enemy twins. The enemy
	// fleet faces the friendly one (around the fleet_spawn points, heading as they do).
	public void spawnFleets()
	{
		GameObject[] points = GameObject.FindGameObjectsWithTag("fleet_spawn");
		Vector3 center = Vector3.zero;
		foreach (GameObject p in points)
			center += p.transform.position / points.Length;
		Quaternion rot = points.Length > 0 ? points[0].transform.rotation : Quaternion.identity;

		List<int> enemies = new List<int>();
		if (States.battleMode == BattleMode.CAMPAIGN_MODE)
		{
			enemies.AddRange(Templates.getInstance().getLevel(States.currentCampaign.levels[States.selectedLevel]).enemy_ships);
		}
		else
		{
			ArrayList list = States.battleMode == BattleMode.SKIRMISH_MODE ? skirmishFriendlySpawnList : DOGFIGHT_skirmishFriendlySpawnList;
			for (int i = 0; i < list.Count; i++)
			{
				GameObject prefab = list[i] is SkirmishStorage.ShipData ? ((SkirmishStorage.ShipData)list[i]).prefab : ((DogfightSkirmishStorage.ShipData)list[i]).prefab;
				Instantiate(prefab, FleetPos(center, rot, i), rot);
				// the enemy class of an ally class is 5 ids on (PlaneTemplates)
				enemies.Add((int)prefab.GetComponent<FriendlySpaceship>().planeTemplateId + 5);
			}
		}

		Vector3 enemyCenter = center + rot * new Vector3(0f, -ENEMY_DISTANCE, 0f);
		Quaternion enemyRot = rot * Quaternion.Euler(0f, 0f, 180f);
		for (int i = 0; i < enemies.Count; i++)
			Instantiate(Templates.getInstance().GetShipPrefab(enemies[i]), FleetPos(enemyCenter, enemyRot, i), enemyRot).GetComponent<EnemySpaceship>().EmcChance = ENEMY_EMC_CHANCE;
	}

	// The i-th place of a fleet: rows of five across its heading (ships head along local -y), later rows behind.
	private static Vector3 FleetPos(Vector3 center, Quaternion rot, int i)
	{
		return center + rot * new Vector3((i % 5 - 2) * 4f, (i / 5) * 4f, 0f);
	}
	// The expedition battle of the chosen setup (ExpeditionStaticData.CurrentSetup) with ExpeditionMode.PlayerFleetSetup;
	// ExpeditionFleetSpawner places both fleets.
	public void loadExpedition()
	{
		States.battleMode = BattleMode.EXPEDITION_MODE;
		ExpeditionMode.ExpeditionStaticData.StageCleared = false;
		SceneManager.LoadScene("expedition");
	}

	private List<MirageBeh> activeMirages = new List<MirageBeh>();
	private float stepTime;
	private int focusIndex = -1;
	private int friendlyCount;
	private bool battleOver = true;

	public const float STEP_TIME = 3.0f;
	public const int ENEMY_EMC_CHANCE = 30;   // % of the AI's ability turns in which it tries its ECM

	public void addToList(EnemySpaceship ship)
	{
		enemyShips.Add(ship);
		applyPerks(ship.getPlaneTemplate());
	}

	public void addToList(FriendlySpaceship ship)
	{
		friendlyShips.Add(ship);
		friendlyCount++;
		applyPerks(ship.getPlaneTemplate());
	}

	// the expedition battle's perks on a ship's own template: faster ships, guns of more damage (on the ship's own gun copies)
	private static void applyPerks(Templates.PlaneTemplate t)
	{
		ExpeditionStorage.ExpeditionBattleSetup setup = ExpeditionMode.ExpeditionStaticData.CurrentSetup;
		if (States.battleMode != BattleMode.EXPEDITION_MODE || States.inTutorial || setup == null)
			return;
		if (setup.HavePerk(ExpeditionStorage.PerksIDs.SHIP_SPEED_BOOST))
		{
			t.maxRange *= ExpeditionStorage.ExpeditionPerksSettings.SHIPS_SPEED_BOOST_COEFF;
			t.minRange *= ExpeditionStorage.ExpeditionPerksSettings.SHIPS_SPEED_BOOST_COEFF;
		}
		if (setup.HavePerk(ExpeditionStorage.PerksIDs.SHIP_DAMAGE_BOOST))
			foreach (Templates.GunOnShuttle g in t.guns)
			{
				g.gunTempl = g.gunTempl.Copy();
				g.gunTempl.damageMin = Mathf.RoundToInt(g.gunTempl.damageMin * ExpeditionStorage.ExpeditionPerksSettings.SHIPS_DAMAGE_BOOST_COEFF);
				g.gunTempl.damageMax = Mathf.RoundToInt(g.gunTempl.damageMax * ExpeditionStorage.ExpeditionPerksSettings.SHIPS_DAMAGE_BOOST_COEFF);
			}
	}

	public void removeFromList(EnemySpaceship ship)
	{
		enemyShips.Remove(ship);
		checkBattleEnd();
	}

	public void removeFromList(FriendlySpaceship ship)
	{
		friendlyShips.Remove(ship);
		checkBattleEnd();
	}

	// asked by a dying enemy before it leaves the list
	public bool isLastEnemy()
	{
		return enemyShips.Count == 1;
	}

	public FriendlySpaceship getFriendly(int i)
	{
		return i < friendlyShips.Count ? friendlyShips[i] : null;
	}

	public EnemySpaceship getEnemy(int i)
	{
		return i < enemyShips.Count ? enemyShips[i] : null;
	}

	/// <summary>
	/// The nearest live friendly ship that the enemy sees (the enemy's target) or null. visibleCommon: a friendly ship or
	/// probe has the enemy within its vision radius; visibleInNebula: it sees it despite a nebula (within a third of that radius).
	/// </summary>
	public FriendlySpaceship getNearbyFriendly(EnemySpaceship enemy, ref bool visibleCommon, ref bool visibleInNebula)
	{
		FriendlySpaceship nearest = null;
		float best = float.MaxValue, d;
		visibleCommon = false;
		visibleInNebula = !enemy.HiddenByNebula;
		foreach (FriendlySpaceship f in friendlyShips)
		{
			if (!f.isAlive())
				continue;
			d = ((Vector2)(f.SelfTransform.position - enemy.transform.position)).sqrMagnitude;
			if (d < best && seenByEnemies(f))
			{
				best = d;
				nearest = f;
			}
			look(f.SelfTransform.position, f.VisionRadius, enemy, ref visibleCommon, ref visibleInNebula);
		}
		// a probe sees as its ship does
		foreach (MissleBehaviour z in MisslePoolManager.getInstance().getZonds(MissleSide.FRIENDLY))
			look(z.transform.position, (z.OwnerShip as FriendlySpaceship).VisionRadius, enemy, ref visibleCommon, ref visibleInNebula);
		return nearest;
	}

	private static void look(Vector3 from, float radius, EnemySpaceship enemy, ref bool visibleCommon, ref bool visibleInNebula)
	{
		float d = ((Vector2)(from - enemy.transform.position)).sqrMagnitude;
		if (d <= radius * radius)
			visibleCommon = true;
		if (d <= radius * radius / 9.0f)
			visibleInNebula = true;
	}

	/// <summary>
	/// Whether the enemy sees the friendly ship: an enemy ship or probe has it within that ship's vision area, or within
	/// a third of its radius while the friendly ship is in a nebula.
	/// </summary>
	public bool seenByEnemies(FriendlySpaceship f)
	{
		foreach (EnemySpaceship e in enemyShips)
			if (e.isAlive() && sees(e, e.SelfTransform.position, f))
				return true;
		foreach (MissleBehaviour z in MisslePoolManager.getInstance().getZonds(MissleSide.ENEMY))
			if (sees(z.OwnerShip as EnemySpaceship, z.transform.position, f))
				return true;
		return false;
	}

	private static bool sees(EnemySpaceship e, Vector3 from, FriendlySpaceship f)
	{
		return ((Vector2)(f.SelfTransform.position - from)).sqrMagnitude <= (f.HiddenByNebula ? e.VisionArea3Sqr : e.VisionAreaSqr);
	}

	/// <summary>
	/// Points every gun at the nearest target within its range and arc (or none): the guns fire at GunOnShuttle.target.
	/// </summary>
	public static void aimGuns(Transform self, ArrayList guns, bool longRange, bool doubleAngle, List<Transform> targets)
	{
		foreach (Templates.GunOnShuttle g in guns)
		{
			Vector2 from = self.TransformPoint(-g.pos);
			Vector2 dir = (Vector2)(self.TransformPoint(Quaternion.Euler(0, 0, g.turnAngle) * new Vector3(0, -1, 0)) - self.position);
			float range = g.gunTempl.attackRange * (longRange ? 1.5f : 1.0f);
			float best = range * range;
			g.target = null;
			foreach (Transform t in targets)
			{
				Vector2 to = (Vector2)t.position - from;
				if (to.sqrMagnitude <= best && Vector2.Angle(dir, to) <= g.gunTempl.attackAngle * (doubleAngle ? 2 : 1))
				{
					best = to.sqrMagnitude;
					g.target = t.gameObject;
				}
			}
		}
	}

	// what a side's guns may fire at: the live ships that side sees and the mirages of the other side
	public List<Transform> getTargets(bool forFriendly)
	{
		List<Transform> l = new List<Transform>();
		if (forFriendly)
		{
			foreach (EnemySpaceship e in enemyShips)
				if (e.isAlive() && e.VisibleForGuns)
					l.Add(e.SelfTransform);
		}
		else
		{
			foreach (FriendlySpaceship f in friendlyShips)
				if (f.isAlive() && seenByEnemies(f))
					l.Add(f.SelfTransform);
		}
		foreach (MirageBeh m in activeMirages)
			if ((m.MirageSide == MissleSide.ENEMY) == forFriendly)
				l.Add(m.SelfTransform);
		return l;
	}

	// the turn: onStepStart for every ship, then FixedUpdate runs the 3 s, then onStepEnd
	public void launchStep()
	{
		if (States.WorldRunning || States.prewarpInWork || battleOver)
			return;
		UIEnabler.SwitchAllUI(false);
		foreach (FriendlySpaceship f in friendlyShips.ToArray())
			f.onStepStart();
		foreach (EnemySpaceship e in enemyShips.ToArray())
			e.onStepStart();
		stepTime = 0;
		States.WorldRunning = true;
		if (States.inTutorial && States.tutorialStep == 5) TutorialController.getInstance().closeStep5Layer();
	}

	void FixedUpdate()
	{
		if (!States.WorldRunning)
			return;
		List<Transform> targets = getTargets(false);
		foreach (EnemySpaceship e in enemyShips.ToArray())
		{
			if (!e.isAlive())
				continue;
			aimGuns(e.SelfTransform, e.getGuns(), e.UnderLongRangeAbility, e.UnderDoubleAngleAbility, targets);
			e.CalcNearby();
			e.STEP();
		}
		foreach (FriendlySpaceship f in friendlyShips.ToArray())
			f.STEP();
		foreach (MirageBeh m in activeMirages.ToArray())
			m.STEP();
		stepTime += Time.fixedDeltaTime;
		if (stepTime >= STEP_TIME - 0.001f)
			endStep();
	}

	private void endStep()
	{
		States.WorldRunning = false;
		foreach (EnemySpaceship e in enemyShips.ToArray())
			e.onStepEnd();
		foreach (FriendlySpaceship f in friendlyShips.ToArray())
			f.onStepEnd();
		foreach (EnemySpaceship e in States.shieldedUnits)
			e.closeShield();
		States.shieldedUnits.Clear();
		foreach (MirageBeh m in activeMirages)
			m.gameObject.SetActive(false);
		activeMirages.Clear();
		UIEnabler.SwitchAllUI(true);
		if (States.inTutorial && States.tutorialStep == 5) TutorialController.getInstance().switchToStep6();
		checkBattleEnd();
	}

	void Update()
	{
		foreach (EnemySpaceship e in enemyShips.ToArray())
			e.onRollAnimate();
		if (States.prewarpInWork && !PrewarpManager.getInstance().doPrewarp())
		{
			States.prewarpInWork = false;
			UIEnabler.SwitchAllUI(true);
		}
	}

	public FriendlySpaceship getPrevFriendlyToFocus()
	{
		return focus(-1);
	}

	public FriendlySpaceship getNextFriendlyToFocus()
	{
		return focus(1);
	}

	private FriendlySpaceship focus(int d)
	{
		if (friendlyShips.Count == 0)
			return null;
		focusIndex = ((focusIndex + d) % friendlyShips.Count + friendlyShips.Count) % friendlyShips.Count;
		if (States.inTutorial && States.tutorialStep == 9) TutorialController.getInstance().activateNextButtonStep9();
		return friendlyShips[focusIndex];
	}

	// the salvo: every ship that can launches its homing missile or torpedo this turn
	public void setRocketsAndThorpeds()
	{
		foreach (FriendlySpaceship f in friendlyShips)
			if (!f.switchAbility(Abilities.AbilityType.homingMissle))
				f.switchAbility(Abilities.AbilityType.homingThorpede);
		checkZalpButtonState();
	}

	public void checkZalpButtonState()
	{
		States.AvailableZalpButton = false;
		foreach (FriendlySpaceship f in friendlyShips)
			if (f.canUseAbil() && (f.haveAbil(Abilities.AbilityType.homingMissle) || f.haveAbil(Abilities.AbilityType.homingThorpede)))
				States.AvailableZalpButton = true;
	}

	public void AddActiveMirage(MirageBeh mirage)
	{
		activeMirages.Add(mirage);
	}

	// a battle scene was loaded: the fleets are spawned and the enemies warp in
	private void onSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		States.inTutorial = scene.name == "tutorial";
		States.audioSurvivour.lower_volume = States.inTutorial;
		if (scene.name != "battle" && scene.name != "expedition" && scene.name != "tutorial")
			return;
		enemyShips.Clear();
		friendlyShips.Clear();
		activeMirages.Clear();
		States.shieldedUnits.Clear();
		States.WorldRunning = false;
		friendlyCount = 0;
		focusIndex = -1;
		battleOver = false;
		if (scene.name == "battle" && States.battleMode != BattleMode.EXPEDITION_MODE)
			spawnFleets();
		PrewarpManager.getInstance().Reset();
		States.prewarpInWork = true;
	}

	// when a side has no ship left (at the end of the turn if one runs): the result, saved, and back to the menu
	private void checkBattleEnd()
	{
		if (battleOver || States.WorldRunning || (enemyShips.Count > 0 && friendlyShips.Count > 0))
			return;
		battleOver = true;
		int stars = 0;
		if (enemyShips.Count == 0 && friendlyShips.Count > 0)
			stars = friendlyShips.Count == friendlyCount ? 3 : friendlyShips.Count * 2 >= friendlyCount ? 2 : 1;
		States.winloseResult = stars;
		if (States.inTutorial)
		{
			TutorialController.getInstance().openFinishDialog();
			return;
		}
		if (States.battleMode == BattleMode.EXPEDITION_MODE)
		{
			ExpeditionWinLose.Instance.Show();
			return;
		}
		CloudSavedGames save = CloudSavedGames.getInstance();
		if (States.battleMode == BattleMode.CAMPAIGN_MODE)
		{
			int mission = States.currentCampaign.levels[States.selectedLevel];
			// a mission's first win raises the campaign rank by one, up to the last rank
			if (stars > 0 && save.GetInt("mission" + mission + "Stars", 0) == 0)
			{
				string rankKey = "rank" + States.currentCampaign.id + "Campaign";
				int rank = save.GetInt(rankKey, -1) == -1 ? States.currentCampaign.defaultRank : save.GetInt(rankKey, -1);
				save.SetInt(rankKey, Templates.getInstance().getRank(rank + 1) != Templates.getInstance().getRank(rank) ? rank + 1 : rank);
			}
			if (stars > save.GetInt("mission" + mission + "Stars", 0))
			{
				GoogleServicesHelper.UpdateConstellation(mission, stars);
				save.SetInt("mission" + mission + "Stars", stars);
			}
			States.returnToSkirmish = false;
			States.nextCampToMove = States.currentCampaign;
		}
		else
		{
			string key = States.battleMode == BattleMode.SKIRMISH_DOGFIGHT_MODE ? "dogfightSkirmishStars" : "skirmishStars";
			save.SetInt(key, save.GetInt(key, 0) + stars + States.achieveStarsBoost);
			if (States.battleMode == BattleMode.SKIRMISH_MODE) Social.ReportScore(save.GetInt(key, 0), GoogleServicesHelper.getLeaderboardCode(GoogleLeaderboards.SKIRMISH_STARS), s => { });
			States.achieveStarsBoost = 0;
			States.returnToSkirmish = true;
			States.nextCampToMove = null;
		}
		StartCoroutine(returnToMenu());
	}

	// once the achievement reward popup, if one is open, is closed
	private IEnumerator returnToMenu()
	{
		while (States.processReward)
			yield return null;
		GamePhaseController.showLoading();
		SceneManager.LoadScene("gui");
	}

	// the warped-in ships that did not survive leave the hangar (again on a re-show: nothing more to remove)
	public void Exp_WriteDestroyedShips()
	{
		foreach (ExpeditionStorage.ExpeditionShip s in ExpeditionMode.Instance.PlayerFleetSetup)
			if (s != null && !friendlyShips.Exists(f => f != null && f.isAlive() && f.ExpShipProfile == s))
				ExpeditionMode.Instance.PlayersFleetList.Remove(s);
		ExpeditionMode.Instance.WritePlatersFleet();
	}

	// the survivors' repair: the share of half a ship's cost (its sell price) that its lost HP make up
	public int CalculateExpeditionRepair()
	{
		int cost = 0;
		foreach (FriendlySpaceship f in friendlyShips)
			if (f != null && f.isAlive() && f.ExpShipProfile != null)
				cost += Mathf.CeilToInt(f.ExpShipProfile.Cost / 2f * Mathf.Clamp01(1f - f.getHP() / (float)f.getPlaneTemplate().hp));
		return cost;
	}
}
