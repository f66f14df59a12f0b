/*
 * Drives one ship of the player's side through the battle's turns. Start builds its state from the
 * plane template, registers it with GameStorage and fills the bullet and missile pools its guns
 * and abilities need. A turn runs as onStepStart, then repeated STEP calls, then onStepEnd.
 * onStepStart fixes the plan and builds the curve. Each STEP call fires the guns, applies gas and
 * fire damage, advances the ship along the curve and launches the active ability. onStepEnd turns
 * a defect earned during the turn into the next turn's defect and resets the ability and the plan.
 * Selection, the tutorial step and WorldRunning are shared through States.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The player's ship: the twin of EnemySpaceship, steered by the player's plan (or by the AI when ControlledByAI).
// The plan of a turn is the position of attackIcon: by default straight ahead at full range; setTrajectory and
// setForwardTrajectory change it for the next turn.
public class FriendlySpaceship : MonoBehaviour
{
	public Material mobileMaterial;
	public Material HDMaterial;

	/// <summary>
	/// Its local position is the plan: local -y is straight ahead. setTrajectory writes it, and
	/// onStepStart reads its world position as the path's end.
	/// </summary>
	public GameObject attackIcon;
	public GameObject damagePanel;
	public GameObject defectPanel;

	public Templates.PlaneTemplates planeTemplateId;

	/// <summary>
	/// firePlancs is indexed alongside fireObjects, so it needs at least as many entries; each
	/// entry is an HP percentage at or below which that fire object lights.
	/// </summary>
	public GameObject[] trails, orangeTrails;
	public GameObject[] fireObjects;
	public float[] firePlancs;
	public GameObject MissleLaunchPos;
	public GameObject[] explosionParticles;
	/// <summary>
	/// Seconds after Destroyed at which each entry of explosionParticles is activated; indexed
	/// alongside it.
	/// </summary>
	public float[] explosionDelays;
	public GameObject shield;
	public GameObject shipMesh;
	public GameObject tapArea;
	public GameObject colliderGameObject;
	public GameObject PICTOGRAM;
	public GameObject prewarpParticle;

	/// <summary>
	/// Seconds after Destroyed before shipMesh, then the whole object, is deactivated; keep
	/// destroyAllDelay the largest, as deactivating the object stops the coroutines still waiting.
	/// </summary>
	public float destroyBodyDelay = 6;
	public float destroyAllDelay = 6;

	/// <summary>
	/// GetSide picks one of these by the attacker's AttackPrio; any value other than SMALL or
	/// MEDIUM gets SideForHigh.
	/// </summary>
	public AttackSide SideForSmall;
	public AttackSide SideForMid;
	public AttackSide SideForHigh;

	public bool ControlledByAI { get; set; }
	public ExpeditionStorage.ExpeditionShip ExpShipProfile { get; set; }
	public string ShipName { get; private set; }
	public Transform SelfTransform { get { return transform; } }

	private Templates.PlaneTemplate planeTemplate;
	private int hp;
	private bool exploded;
	/// <summary>
	/// Remaining uses, one per entry of planeTemplate.abilities; selectedAbility is the index of
	/// the slot onStepStart spends from.
	/// </summary>
	private int[] abils_counts;
	private int selectedAbility;
	private Abilities.AbilityType activeAbil = Abilities.AbilityType.none;
	private float maxLen, minLen, maxAngle;
	/// <summary>
	/// A defect hit during a turn only sets earnedDefect; onStepEnd moves it to inDefect, and only
	/// inDefect limits steering, guns and abilities.
	/// </summary>
	private bool earnedDefect, inDefect;
	private Defects.Defect currentDefect;
	private GameObject whoFired;
	private float fireDelta;
	private bool underGas;
	private GameObject curGas;
	private float lastGasBurned;
	private bool[] fireStates;
	private DamagePanel dmg_panel_script;
	private SelectionUnit sel_unit;
	/// <summary>
	/// t is the turn's progress 0..1 along the cubic curve point1..point4; launched counts the
	/// active ability's launches this turn.
	/// </summary>
	private float t;
	private Vector2 point1, point2, point3, point4;
	private float turnDirection;
	private int launched;
	private float mineDist;
	/// <summary>
	/// Flips between 1 and -1 after each mine, so successive mines get opposite values.
	/// </summary>
	private int mines_b = 1;
	private MirageBeh[] mirages;

	public void AssignName(string name) { ShipName = name; }

	void Start()
	{
		planeTemplate = Templates.getInstance().getPlaneTemplate(planeTemplateId);
		hp = planeTemplate.hp;
		// GameStorage reads nothing from abils_counts, but haveAbil below does, so the pool checks
		// must stay after the counts are copied.
		GameStorage.getInstance().addToList(this);   // before the move limits: it applies the battle's perks
		if (ShipName == null)
			ShipName = ShipNamesManager.GetInstance().GetNameFriendly();
		// The counts are copied so uses can be spent without changing the shared template.
		abils_counts = new int[planeTemplate.abilities.Count];
		for (int i = 0; i < abils_counts.Length; i++)
			abils_counts[i] = planeTemplate.abilities[i].Count;
		// 20 bullets per gun; shotBullet makes more when none is free.
		foreach (Templates.GunOnShuttle g in planeTemplate.guns)
			BulletPoolManager.getInstance().createPoolObjs(g.gunTempl.gunType, 20);
		// Homing missiles and the barrage share the rocket pool.
		if (haveAbil(Abilities.AbilityType.homingMissle) || haveAbil(Abilities.AbilityType.rocket_barrage))
			MisslePoolManager.getInstance().createPoolObjects(MissleSide.FRIENDLY, MissleType.ROCKET, 10);
		if (haveAbil(Abilities.AbilityType.homingThorpede))
			MisslePoolManager.getInstance().createPoolObjects(MissleSide.FRIENDLY, MissleType.THORPEDE, 4);
		if (haveAbil(Abilities.AbilityType.gas))
			MisslePoolManager.getInstance().createPoolObjects(MissleSide.FRIENDLY, MissleType.GAS, 6);
		if (haveAbil(Abilities.AbilityType.mines))
			MisslePoolManager.getInstance().createPoolObjects(MissleSide.FRIENDLY, MissleType.MINES, 30);
		if (haveAbil(Abilities.AbilityType.zond))
			MisslePoolManager.getInstance().createPoolObjects(MissleSide.FRIENDLY, MissleType.ZOND, 5);
		// Without the mirage ability, mirages stays null and onStepStart skips the launch.
		if (haveAbil(Abilities.AbilityType.mirage))
			mirages = new MirageBeh[] { newMirage(), newMirage() };
		// Sets the move limits for no ability and clamps attackIcon's current position into them.
		AbilitySwitched();
		shipMesh.GetComponent<MeshRenderer>().material = HDMaterial;
		fireStates = new bool[fireObjects.Length];
		dmg_panel_script = damagePanel.GetComponent<DamagePanel>();
		damagePanel.SetActive(false);
		sel_unit = GetComponentInChildren<SelectionUnit>();
		prewarpParticle.SetActive(false);

		// The red arrow is linked both ways, to this ship and to the mesh's MeshBehaviour, before
		// allocate is called.
		GameObject arrow = Instantiate(Templates.getInstance().redArrowPrefab, transform.position, Quaternion.identity);
		shipMesh.GetComponent<MeshBehaviour>().arrow = arrow;
		arrow.GetComponent<ArrowBeh>().referencedShip = gameObject;
		shipMesh.GetComponent<MeshBehaviour>().allocate();
	}

	// a decoy of this ship for the mirage ability (MirageBeh moves it)
	private MirageBeh newMirage()
	{
		GameObject m = new GameObject("mirage_" + gameObject.name);
		MirageBeh mb = m.AddComponent<MirageBeh>();
		mb.attackIcon = new GameObject("attack_icon");
		mb.attackIcon.transform.parent = m.transform;
		GameObject mesh = Instantiate(shipMesh, m.transform);
		Destroy(mesh.GetComponent<MeshBehaviour>());
		mb.MeshMaterial = mesh.GetComponent<MeshRenderer>().material;
		mb.fireObjects = new GameObject[0];
		m.SetActive(false);
		return mb;
	}

	public Templates.PlaneTemplate getPlaneTemplate() { return planeTemplate; }
	/// <summary>
	/// Destroyed sets exploded, so a ship counts as dead even if something later raised hp.
	/// </summary>
	public bool isAlive() { return hp > 0 && !exploded; }
	/// <summary>
	/// A defect earned during the current turn is not reported until onStepEnd makes it active.
	/// </summary>
	public Defects.Defect getDefect() { return inDefect ? currentDefect : null; }
	public int getHP() { return hp; }
	public ArrayList getGuns() { return planeTemplate.guns; }
	/// <summary>
	/// Radar triples the radius for its turn, e.g. 10 becomes 30.
	/// </summary>
	public float VisionRadius { get { return planeTemplate.visionRadius * (activeAbil == Abilities.AbilityType.radar ? 3 : 1); } }
	public Abilities.AbilityType ActiveAbility { get { return activeAbil; } }
	/// <summary>In a nebula (Nebula): the enemy sees the ship only within a third of its vision radius.</summary>
	public bool HiddenByNebula { get; private set; }
	public void InHiddenArea(bool f) { HiddenByNebula = f; }

	/// <summary>The end point of the next turn's path (world).</summary>
	public Vector3 PlannedPoint { get { return attackIcon.transform.position; } }

	/// <summary>Plans the next turn to end at the world point, kept within the ship's range and turn angle.</summary>
	public void setTrajectory(Vector2 point)
	{
		// The point is taken into local space at the ship's own z. Atan2(x, -y) measures the angle
		// from straight ahead (local -y), positive toward local +x: local (5, -5) gives 45 degrees
		// and length about 7.07, which are then clamped to the turn and range limits.
		Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
		float ang = Mathf.Clamp(Mathf.Atan2(local.x, -local.y) * Mathf.Rad2Deg, -maxAngle, maxAngle);
		float len = Mathf.Clamp(new Vector2(local.x, local.y).magnitude, minLen, maxLen);
		// Only an active defect (inDefect) bends the plan: one kind forbids turning, two keep the
		// angle on one side of zero, and an engine defect forces the shortest length.
		if (inDefect && currentDefect.GetType() == typeof(Defects.DisableTurn))
			ang = 0;
		else if (inDefect && currentDefect.GetType() == typeof(Defects.DisableTurnLeft))
			ang = Mathf.Max(ang, 0);
		else if (inDefect && currentDefect.GetType() == typeof(Defects.DisableTurnRight))
			ang = Mathf.Min(ang, 0);
		if (inDefect && currentDefect.GetType() == typeof(Defects.EngineCrash))
			len = minLen;
		// Rotating (0, -len) by ang puts the icon back on the clamped angle and length; ang 90
		// with len 5 gives local (5, 0).
		attackIcon.transform.localPosition = Quaternion.Euler(0, 0, ang) * new Vector2(0, -len);
	}

	/// <summary>Plans the next turn straight ahead, at full range or (minimal) at the shortest.</summary>
	public void setForwardTrajectory(bool minimal)
	{
		// Skips setTrajectory's angle clamp and defect rules; onStepStart clamps the plan again
		// before the turn.
		attackIcon.transform.localPosition = new Vector2(0, minimal ? -minLen : -maxLen);
	}

	public bool canUseAbil()
	{
		// Abilities can't be switched by a dead ship, during a turn or while a defect is active.
		return isAlive() && !inDefect && !States.WorldRunning;
	}

	public bool haveAbil(Abilities.AbilityType abil)
	{
		// A type counts only if a slot holding it still has uses left.
		for (int i = 0; i < planeTemplate.abilities.Count; i++)
			if (planeTemplate.abilities[i].ID == (int)abil && abils_counts[i] > 0)
				return true;
		return false;
	}

	/// <summary>Switches the ability in slot 1..7 on for the next turn, or off when it is on.</summary>
	public void onAbilitySwitched(int slot)
	{
		// Slots are 1-based. The slot's ability toggles off when it is already active; otherwise
		// it turns on only with uses left, else the active one stays.
		if (slot < 1 || slot > planeTemplate.abilities.Count || !canUseAbil())
			return;
		if (activeAbil == (Abilities.AbilityType)planeTemplate.abilities[slot - 1].ID)
			activeAbil = Abilities.AbilityType.none;
		else if (abils_counts[slot - 1] > 0)
		{
			activeAbil = (Abilities.AbilityType)planeTemplate.abilities[slot - 1].ID;
			selectedAbility = slot - 1;
		}
		// Recomputes the limits and clamps the plan into them; for example, switching on the
		// half-round turn pulls the icon straight ahead to the shortest range.
		AbilitySwitched();
		GameStorage.getInstance().checkZalpButtonState();
		if (States.inTutorial && States.tutorialStep == 4) TutorialController.getInstance().activateNextButtonStep4();
	}

	/// <summary>Switches the ability on when the ship has it and can use it (the salvo).</summary>
	public bool switchAbility(Abilities.AbilityType abil)
	{
		// Already active returns false, so the salvo never toggles an ability off.
		if (!canUseAbil() || !haveAbil(abil) || activeAbil == abil)
			return false;
		for (int i = 0; i < planeTemplate.abilities.Count; i++)
			if (planeTemplate.abilities[i].ID == (int)abil)
				onAbilitySwitched(i + 1);
		return true;
	}

	// the move limits of the active ability (as EnemySpaceship.AbilitySwithed)
	private void AbilitySwitched()
	{
		// Worked limits: half-round turn gives minRange straight ahead; turn-around gives 0.7 of
		// maxRange, e.g. 7 for 10; mirage gives the midpoint, e.g. 7 for 4..10; double throttle
		// doubles both ends.
		maxLen = planeTemplate.maxRange;
		minLen = planeTemplate.minRange;
		maxAngle = planeTemplate.maxTurnAngle;
		if (activeAbil == Abilities.AbilityType.halfRoundTurn)
		{
			maxLen = minLen;
			maxAngle = 0;
		}
		else if (activeAbil == Abilities.AbilityType.turnAround)
			maxLen = minLen = 0.7f * planeTemplate.maxRange;
		else if (activeAbil == Abilities.AbilityType.mirage)
			maxLen = minLen = Mathf.Lerp(planeTemplate.minRange, planeTemplate.maxRange, 0.5f);
		else if (activeAbil == Abilities.AbilityType.doubleThrottle)
		{
			maxLen = 2 * planeTemplate.maxRange;
			minLen = 2 * planeTemplate.minRange;
		}
		// setTrajectory takes the icon's current world position, so the existing plan is
		// re-clamped, not replaced.
		setTrajectory(attackIcon.transform.position);
	}

	public void onStepStart()
	{
		if (!isAlive())
			return;
		if (ControlledByAI)
		{
			// The AI targets the closest living enemy by squared distance; with none alive it
			// keeps the current plan.
			EnemySpaceship target = null;
			foreach (EnemySpaceship e in GameStorage.getInstance().enemyShips)
				if (e.isAlive() && (target == null || (e.transform.position - transform.position).sqrMagnitude < (target.transform.position - transform.position).sqrMagnitude))
					target = e;
			if (target != null)
				setTrajectory(target.transform.position);
		}
		else
			setTrajectory(attackIcon.transform.position);
		// One use is spent when the turn starts, even if the ship dies before the launch.
		if (activeAbil != Abilities.AbilityType.none)
			abils_counts[selectedAbility]--;
		if (shield != null)
			shield.SetActive(activeAbil == Abilities.AbilityType.shield);
		// The side the spin abilities turn to, chosen at random each turn.
		turnDirection = Random.Range(0, 2) == 0 ? -1 : 1;
		launched = 0;
		mineDist = 0;
		t = 0;
		// the path: a cubic curve from the bow to the planned point
		point1 = transform.position;
		point4 = attackIcon.transform.position;
		// The ship's forward direction in world space (local -y minus the origin).
		Vector2 fwd = transform.TransformPoint(new Vector3(0, -1, 0)) - transform.position;
		// point2 lies a third of the chord along the heading, so the path leaves the ship along
		// its nose; for a planned point 9 units away it is 3 units ahead.
		point2 = point1 + fwd.normalized * Vector2.Distance(point1, point4) / 3.0f;
		point3 = (point2 + point4) / 2.0f;
		if (activeAbil == Abilities.AbilityType.mirage && mirages != null)
		{
			// The decoys start turned half the maximum turn angle to either side.
			mirages[0].Launch(this, -maxAngle / 2);
			mirages[1].Launch(this, maxAngle / 2);
		}
		if (sel_unit != null)
			sel_unit.Hide();
		// The pictogram stays hidden for the whole turn, because onZoomChanged does nothing while
		// the world runs.
		showPictogram(false);
	}

	public void STEP()
	{
		if (!isAlive())
			return;
		// aimGuns sets each gun's target from the enemy list; long range and wide arc widen it for
		// this turn.
		GameStorage.aimGuns(transform, planeTemplate.guns, activeAbil == Abilities.AbilityType.long_range,
			activeAbil == Abilities.AbilityType.double_angle, GameStorage.getInstance().getTargets(true));
		// Reload still counts down while the guns are locked, so a gun is ready when the lock
		// ends.
		bool gunsOff = Abilities.getLockGun(activeAbil) || (inDefect && currentDefect.GetType() == typeof(Defects.DisableGuns));
		foreach (Templates.GunOnShuttle g in planeTemplate.guns)
		{
			if (!g.ready)
			{
				// With reuse 1 s and a 0.02 s fixed step a gun reloads in 50 steps, or 25 with
				// rapid fire.
				g.shotTime -= Time.fixedDeltaTime * (activeAbil == Abilities.AbilityType.rage ? 2 : 1);
				g.ready = g.shotTime <= 0.0f;
			}
			if (g.ready && g.target != null && !gunsOff)
			{
				BulletPoolManager.getInstance().shotBullet(BulletSide.FRIENDLY, gameObject, transform.TransformPoint(-g.pos),
					(g.target as GameObject).transform.position, g.gunTempl.damageMin, g.gunTempl.damageMax, g.gunTempl.bulletSpeed,
					g.gunTempl.gunType, g.gunTempl.attackRange, g.gunTempl.bulletDispersion, g.gunTempl, !inDefect && !earnedDefect);
				g.ready = false;
				g.shotTime = g.gunTempl.reuse;
			}
		}

		// Every 0.3 s of game time in a cloud burns the gas damage: 10 for a 1000 HP ship, 5 for a
		// shielded fighter, never less than 1.
		if (underGas && Time.time >= lastGasBurned + 0.3f)
		{
			lastGasBurned = Time.time;
			Attacked(Abilities.GasParameters.getGasDamage(planeTemplate, planeTemplateId), curGas, KillType.BY_GAS);
		}
		if (inDefect && currentDefect.GetType() == typeof(Defects.Fire))
		{
			fireDelta += Time.fixedDeltaTime;
			// Each 0.5 s of steps burns 1% of full HP, credited to whoFired; with no shooter
			// known, nothing burns.
			if (fireDelta >= (currentDefect as Defects.Fire).fireReuse && whoFired != null)
			{
				fireDelta = 0.0f;
				Attacked((int)Mathf.Round(planeTemplate.hp * (currentDefect as Defects.Fire).fireDamage), whoFired, KillType.BY_FIRE);
			}
		}
		// Gas or fire may just have destroyed the ship; it then stops moving.
		if (!isAlive())
			return;

		// Clamped to 1, so after STEP_TIME worth of steps the ship rests on the planned point.
		t = Mathf.Clamp01(t + Time.fixedDeltaTime / GameStorage.STEP_TIME);
		float x, y, angleZ;
		Abilities.MoveFunc(t, point1, point2, point3, point4, out x, out y, out angleZ);
		Vector3 pos = new Vector3(x, y, transform.position.z);
		// The distance actually flown, which spaces the mines.
		mineDist += (pos - transform.position).magnitude;
		// MoveFunc returns 10000 where the curve has no direction; the rotation is then kept.
		if (angleZ != 10000f)
		{
			// The spin grows with t: up to 180 degrees by the end for the half-round turn, 360 for
			// turn-around, to the side turnDirection picked.
			if (activeAbil == Abilities.AbilityType.halfRoundTurn)
				angleZ += turnDirection * 180 * t;
			else if (activeAbil == Abilities.AbilityType.turnAround)
				angleZ += turnDirection * 360 * t;
			transform.eulerAngles = new Vector3(0, 180f, angleZ);
		}
		transform.position = pos;
		useAbility();
	}

	// the launches of the active ability during the turn (as EnemySpaceship.STEP)
	private void useAbility()
	{
		MisslePoolManager mp = MisslePoolManager.getInstance();
		// At most one launch per call: barrage rockets at t 0.2, 0.3 and so on to 0.7, ECM pulses
		// at t 0, 0.5 and 1, and a mine each 0.7 units flown.
		if (activeAbil == Abilities.AbilityType.rocket_barrage && launched < 6 && t >= 0.2f + 0.1f * launched)
		{
			mp.LaunchRocket(MissleSide.FRIENDLY, this);
			launched++;
		}
		else if (activeAbil == Abilities.AbilityType.emc && launched < 3 && t >= 0.5f * launched)
		{
			mp.ECM_DestroyAllNearbyMissles(gameObject);
			launched++;
		}
		else if (activeAbil == Abilities.AbilityType.mines && mineDist >= 0.7f)
		{
			mp.LaunchMine(MissleSide.FRIENDLY, this, mines_b);
			mines_b *= -1;
			mineDist = 0;
		}
		else if (t >= 0.5f && launched == 0)
		{
			launched = 1;
			if (activeAbil == Abilities.AbilityType.homingMissle)
				mp.LaunchRocket(MissleSide.FRIENDLY, this);
			else if (activeAbil == Abilities.AbilityType.homingThorpede)
				mp.LaunchThorpede(MissleSide.FRIENDLY, this);
			else if (activeAbil == Abilities.AbilityType.gas)
				mp.LaunchGas(MissleSide.FRIENDLY, this);
			else if (activeAbil == Abilities.AbilityType.zond)
				mp.LaunchZond(MissleSide.FRIENDLY, this);
		}
	}

	public void onStepEnd()
	{
		if (shield != null)
			shield.SetActive(false);
		// A defect earned during the turn becomes active now; an active one ends unless a new one
		// was earned.
		inDefect = earnedDefect;
		earnedDefect = false;
		if (defectPanel != null)
			defectPanel.SetActive(inDefect && isAlive());
		activeAbil = Abilities.AbilityType.none;
		AbilitySwitched();
		// Each new turn's plan starts as full range straight ahead.
		setForwardTrajectory(false);
		onZoomChanged();
		if (States.currentSelected == gameObject)
			States.infoPopupController.ShowPopup(this);
	}

	// zoomed out, the ship shows its pictogram (as EnemySpaceship.onZoomChanged), but not during a turn or the prewarp
	public void onZoomChanged()
	{
		// The pictogram shows from zoom 20 up, and only between turns.
		if (!States.WorldRunning && !States.prewarpInWork)
			showPictogram(isAlive() && States.currentZoom >= 20.0f);
	}

	// the pictogram, sized to the zoom, stands in for the ship's fires
	private void showPictogram(bool on)
	{
		PICTOGRAM.SetActive(on);
		// Scaled with the zoom: 1 at 20, 2 at 40.
		PICTOGRAM.transform.localScale = new Vector3(States.currentZoom / 20.0f, States.currentZoom / 20.0f, 1.0f);
		// Lit fires are hidden under the pictogram and shown again when it goes.
		for (int i = 0; i < fireObjects.Length; i++)
			if (fireStates[i])
				fireObjects[i].SetActive(!on);
	}

	public void Attacked(int damage, GameObject attacker, KillType attackType)
	{
		Attacked(damage, attacker, attackType, null);
	}

	public void Attacked(int damage, GameObject attacker, KillType attackType, Defects.Defect defect)
	{
		if (!isAlive())
			return;
		// The shield absorbs the whole hit, defect included.
		if (activeAbil == Abilities.AbilityType.shield)
		{
			ButtonSounder.PlayShieldImpactSound();
			return;
		}
		// A new defect takes hold only when none is active or waiting.
		bool newDefect = defect != null && !earnedDefect && !inDefect;
		if (newDefect)
		{
			currentDefect = defect;
			if (defect.GetType() == typeof(Defects.Fire))
				whoFired = attacker.GetComponent<BulletContainer>().owner;
			if (States.WorldRunning)
				earnedDefect = true;
			else
				inDefect = true;
		}
		dmg_panel_script.show(damage, newDefect);
		hp -= damage;
		for (int i = 0; i < fireObjects.Length; i++)
		{
			// For 200 full HP and a threshold of 50, the fire lights once hp is 100 or less;
			// fireStates keeps it from being lit again.
			if ((float)hp / planeTemplate.hp * 100 <= firePlancs[i] && !fireStates[i])
			{
				fireObjects[i].SetActive(true);
				fireStates[i] = true;
			}
		}
		if (hp <= 0)
			Destroyed();
	}

	public void onGasAreaEnter(GameObject gas)
	{
		curGas = gas;
		underGas = true;
	}

	public void onGasAreaLeave()
	{
		curGas = null;
		underGas = false;
	}

	public void incrementKill(Templates.PlaneTemplates victim, KillType type)
	{
		GoogleServicesHelper.IncrementGrimReaper();
	}

	public void Destroyed()
	{
		// Guards against a second destruction, e.g. from gas and fire in one step.
		if (exploded)
			return;
		exploded = true;
		if (shield != null)
			shield.SetActive(false);
		foreach (GameObject f in fireObjects)
			f.SetActive(false);
		for (int i = 0; i < explosionParticles.Length; i++)
			StartCoroutine(later(explosionDelays[i], explosionParticles[i], true));
		StartCoroutine(later(destroyBodyDelay, shipMesh, false));
		StartCoroutine(later(destroyAllDelay, gameObject, false));
		shipMesh.GetComponent<MeshBehaviour>().deactivate();
		tapArea.SetActive(false);
		PICTOGRAM.SetActive(false);
		if (States.currentSelected == gameObject)
			onDeselected();
		// Removed from GameStorage so turns, targeting and focus no longer include it.
		GameStorage.getInstance().removeFromList(this);
	}

	private IEnumerator later(float secs, GameObject go, bool active)
	{
		yield return new WaitForSeconds(secs);
		go.SetActive(active);
	}

	public void onSelected()
	{
		States.currentSelected = gameObject;
		States.currentSelectedTag = GameObjectTag.FRIENDLY_SPACESHIP;
		if (sel_unit != null)
			sel_unit.Show();
		States.infoPopupController.ShowPopup(this);
		if (States.inTutorial && States.tutorialStep == 6) TutorialController.getInstance().activateNextButtonStep6();
	}

	public void onDeselected()
	{
		// The shared selection is cleared only if it is this ship, but the popup is always hidden.
		if (States.currentSelected == gameObject)
		{
			States.currentSelected = null;
			States.currentSelectedTag = GameObjectTag.NONE;
		}
		if (sel_unit != null)
			sel_unit.Hide();
		States.infoPopupController.HidePopup();
	}

	public AttackSide GetSide(AttackPrio attacker)
	{
		if (attacker == AttackPrio.SMALL)
			return SideForSmall;
		else if (attacker == AttackPrio.MEDIUM)
			return SideForMid;
		return SideForHigh;
	}

	/// <summary>Where an attacker should go to attack from the side (as EnemySpaceship.GetAttackPos).</summary>
	public Vector3 GetAttackPos(AttackSide side, EnemySpaceship attacker)
	{
		// NONE sends the attacker straight to the ship.
		if (side == AttackSide.NONE)
			return transform.position;
		Vector2 d = attacker.transform.position - transform.position;
		Vector2 one = TagsStorage.oneVec;
		float a = Vector2.Angle(d, one);
		if (one.x * d.y - one.y * d.x >= 0.0f)
			a = 360.0f - a;
		// the bearing of the attacker against the heading, -180..180 (as EnemySpaceship.getAngleDst)
		float between = Mathf.Abs(transform.eulerAngles.z - a);
		if (between > 180.0f)
			between = 360.0f - between;
		Vector2 v1 = Quaternion.Euler(0, 0, transform.eulerAngles.z) * one, v2 = Quaternion.Euler(0, 0, a) * one;
		if (v1.x * v2.y - v1.y * v2.x > 0.0f)
			between = -between;
		// FRONT and REAR use the attacker's full range, and any other side twice that. A FRONT
		// attacker bearing 60 gets turn -35, while one bearing 30 gets 0.
		float range = attacker.getPlaneTemplate().maxRange, turn = 0;
		if (side == AttackSide.FRONT)
			turn = between > 45 ? -35 : between < -45 ? 35 : 0;
		else if (side == AttackSide.REAR)
			turn = between < 45 && between > 0 ? -135 : between > -45 && between <= 0 ? 135 : 0;
		else
		{
			range *= 2;
			turn = between < 20 && between > 0 ? 160 : between > -20 && between <= 0 ? -160 : between > 160 ? -20 : between < -160 ? 20 : 0;
		}
		// Turn 0 means the attacker is already where it should be, so the ship's own position is
		// returned.
		if (turn == 0)
			return transform.position;
		// The result is range units along the ship's local +y (transform.up), rotated by turn
		// about z, from the ship's position.
		Vector3 up = transform.up.normalized * range;
		return Quaternion.Euler(0, 0, turn) * new Vector2(up.x, up.y) + transform.position;
	}
}
