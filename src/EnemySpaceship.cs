/*
 * Runs one AI-controlled enemy ship in step-based combat. Each step the ship picks a spot for its
 * attack icon: it chases the nearest friendly ship, dodges a nearby missile or steers around
 * obstacles, and it may also pick an ability. It then builds a cubic Bézier curve from its
 * position to that icon, and STEP moves it along the curve by a progress value t while it reloads
 * and fires guns, takes gas and fire damage, and triggers ability effects at set fractions of t.
 * onStepStart and onStepEnd bracket every step: the start plans the path and spends the chosen
 * ability's charge, and the end clears shield, ability and defect state and restores the movement
 * limits. Attacked lowers HP, stores a defect for the next step, lights fire effects by HP
 * thresholds and calls Destroyed at zero HP, while Start must run first because it loads the plane
 * template and builds the pools, arcs and mirage copies the rest relies on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpaceship : MonoBehaviour
{
    public Material mobileMaterial;
    /// <summary>
    /// Start assigns this material to the body renderer and then tints its _Color fully red.
    /// </summary>
    public Material HDMaterial;

    /// <summary>
    /// Child marker that CalculatePath moves in local space each step; its world position becomes
    /// the end point of the movement curve, and the signed angle from the heading to it sets how
    /// far the curve bends.
    /// </summary>
    public GameObject attackIcon;
    /// <summary>
    /// Start reads its DamagePanel component and hides it, so it must be assigned; STEP keeps it
    /// unrotated at a fixed offset above the ship, and Attacked shows the damage number through it.
    /// </summary>
    public GameObject damagePanel;
    /// <summary>
    /// Shown by onStepEnd when a stored defect becomes active, and hidden again when that defect
    /// ends or when the next step starts.
    /// </summary>
    public GameObject defectPanel;

    /// <summary>
    /// Key passed to Templates.getPlaneTemplate in Start; it is also handed to the gas damage
    /// formula and to incrementKill so the killer records which plane type it destroyed.
    /// </summary>
    public Templates.PlaneTemplates planeTemplateId;

    private ParticleSystem trailPart1;
    private ParticleSystem trailPart2;

    /// <summary>
    /// Template loaded in Start that supplies HP, ranges, turn limits, smoothing factors, abilities
    /// and guns; STEP writes each gun entry's ready flag and shotTime in place, so reload state
    /// lives in the entries of this template's gun list.
    /// </summary>
    private Templates.PlaneTemplate planeTemplate;

    /// <summary>
    /// Scratch vector reused for the new position in STEP and for the pictogram and tap-area scale.
    /// </summary>
    private Vector3 tmpVec;

    private Vector2 v2tmp1, v2tmp2;

    /// <summary>
    /// Shared scratch values: getAngleDst, getAttackIconAngle and getAttackAngle all overwrite
    /// f1tmp, f2tmp, v2tmp1 and v2tmp2, so a value held in them must be used before any of those
    /// methods runs again.
    /// </summary>
    private float f1tmp, f2tmp, f3tmp, angtmp;

    /// <summary>
    /// Control points of the cubic Bézier curve followed during a step: point1 is the start, point4
    /// the attack icon, and point2 and point3 shape the bend; pointz is half the vector from point2
    /// to point4, and f is a scratch point for gun muzzles and arc vertices.
    /// </summary>
    private Vector2 point1, point2, point3, point4, pointz, f;

    private float x, y;

    /// <summary>
    /// t is the progress along the current curve, from 0 at the start of a step to 1 at its end;
    /// onStepEnd resets it to 0.
    /// </summary>
    private float tt, t;

    private MeshRenderer bodyMeshRenderer;

    public GameObject[] trails, orangeTrails;

    /// <summary>
    /// Increment for sampling the debug trajectory: t runs from 0 while it is at most 1 in steps of
    /// 0.02, which gives about fifty points, so the LineRenderer needs that many positions.
    /// </summary>
    private const float step = 0.02f;

    /// <summary>
    /// Shared loop counter used by STEP, Attacked, Destroyed, createArcs, initAbils and Start; a
    /// loop over it must not call another method that also loops over it while the loop is running.
    /// </summary>
    private int i;

    /// <summary>
    /// Target of the gun currently being fired, read from the gun entry's target.
    /// </summary>
    private GameObject enemy;

    private Vector2 targetPosition;

    /// <summary>
    /// Collider taken from colliderGameObject in Start and disabled by Destroyed.
    /// </summary>
    private Collider2D bodyCollider;

    /// <summary>
    /// Cached in Start; STEP, UseAbilities and the panel placement read it, so none of them may run
    /// before Start.
    /// </summary>
    private Transform selfTransform;

    /// <summary>
    /// Factors that scale how far point2 and point3 sit from the straight line; fillConstraints and
    /// onStepEnd load them from the template, and AbilitySwithed swaps in the 360 or
    /// double-throttle variants.
    /// </summary>
    private float upSmooth, lowSmooth;

    private GameObject tempGo;

    /// <summary>
    /// Parallel arrays: firePlancs[i] is the HP percentage at or below which Attacked switches
    /// fireObjects[i] on, so firePlancs needs at least as many entries as fireObjects.
    /// </summary>
    public GameObject[] fireObjects;
    public float[] firePlancs;
    public GameObject MissleLaunchPos;

    /// <summary>
    /// Состояния, включении/выключены ли объекты пожара
    /// </summary>
    private bool[] fireStates;

    public Color SelectionRectColor = new Color(0, 255, 255, 0);

    /// <summary>
    /// Parallel arrays: Destroyed schedules explosionParticles[i] to switch on explosionDelays[i]
    /// seconds after the ship is destroyed, so explosionDelays needs at least as many entries.
    /// </summary>
    public GameObject[] explosionParticles;
    public float[] explosionDelays;

    /// <summary>
    /// Состояния, были ли взрывы или нет
    /// </summary>
    private bool[] explosedState;

    /// <summary>
    /// Seconds after Destroyed before the body mesh is hidden and before the whole object is
    /// deactivated; the two timers run independently of each other.
    /// </summary>
    public float destroyBodyDelay = 6;
    public float destroyAllDelay = 1;

    /// <summary>
    /// True, если в данный момент мы стоим в облаке с газом
    /// </summary>
    private bool underGas;

    /// <summary>
    /// Time.time of the last gas damage tick; STEP deals gas damage at most once every 0.3 seconds
    /// while underGas holds, and because this starts at 0 the first tick comes on the first STEP in
    /// gas.
    /// </summary>
    private float lastGasBurned = 0;

    /// <summary>
    /// Friendly ship being chased; CalculatePath copies nearbyFriendly into it at the start of each
    /// plan.
    /// </summary>
    private FriendlySpaceship target;

    private Vector3 damagePanelRotation;
    /// <summary>
    /// DamagePanel script read in Start; Attacked shows every hit through it, with the flag set
    /// only when the hit brings a new defect.
    /// </summary>
    private DamagePanel dmg_panel_script;

    /// <summary>
    /// Movement limits for the current step: maxAngle caps the turn of the attack icon, and minLen
    /// and maxLen bound its distance; fillConstraints and onStepEnd reset them from the template,
    /// and AbilitySwithed changes them for some abilities.
    /// </summary>
    private float maxAngle, maxLen, minLen;

    private int hp;

    /// <summary>
    /// When enabled, a pictogram replaces the fire effects between steps for a live, visible ship
    /// viewed at a zoom of at least PICTOGRAM_ZOOM_ENABLE; with PICTOGRAM_ZOOM its scale is zoom /
    /// 20 × PICTOGRAM_SIZE_COEFF, so zoom 30 with coefficient 1 gives 1.5.
    /// </summary>
    public bool ENABLE_PICTOGRAM;

    public GameObject PICTOGRAM;

    public bool PICTOGRAM_ZOOM;
    public float PICTOGRAM_ZOOM_ENABLE = 20.0f;
    public float PICTOGRAM_SIZE_COEFF = 1.0f;

    /// <summary>
    /// Handed to the target's GetSide so the target chooses from which side this ship should attack
    /// it.
    /// </summary>
    public AttackPrio ShipPrioType;

    public AttackPrio ShipAttackPrio;

    /// <summary>
    /// Shield visual shown by onStepStart for a shield step and hidden by onStepEnd, closeShield
    /// and Destroyed; each use checks it for null.
    /// </summary>
    public GameObject shield;

    /// <summary>
    /// SelectionUnit found among the children in Start; it may be null, so every use checks it.
    /// </summary>
    private SelectionUnit sel_unit;

    /// <summary>
    /// Position at the end of the previous STEP call; the distance from it to the new position is
    /// added to mineDist.
    /// </summary>
    private Vector3 forDist;
    private Vector3 rollRotation;

    /// <summary>
    /// Roll animation state: currentRollValue is the mesh's local Y angle, rolls counts the turning
    /// points of the current swing, rollAnimate is true while swinging and deltaRoll counts down
    /// the idle time before the next swing.
    /// </summary>
    private float currentRollValue;
    private int rolls;

    private bool rollAnimate;

    private float deltaRoll;

    /// <summary>
    /// Start takes the body renderer and transform from this mesh and links the red arrow to its
    /// MeshBehaviour; initAbils clones it for the mirage decoys.
    /// </summary>
    public GameObject shipMesh;

    /// <summary>
    /// Touch area whose scale onZoomChanged sets to zoom / 20, so zoom 40 doubles it; Destroyed
    /// deactivates it.
    /// </summary>
    public GameObject tapArea;

    /// <summary>
    /// between is the signed angle from the heading to a point of interest as returned by
    /// getAngleDst, and newAngle is the turn CalculatePath chooses for the attack icon.
    /// </summary>
    private float between, newAngle;

    private int preferencedDirection;

    /// <summary>
    /// Guards the single-launch abilities (zond, homing missile, homingThorpede, gas) so each
    /// launches once per step; onStepEnd clears it.
    /// </summary>
    private bool rocketLaunched;

    /// <summary>
    /// Set by Destroyed; STEP and CalcNearby do nothing once it is true.
    /// </summary>
    private bool exploded;

    private float curDistance = 0.0f, gasLastSpawnDist = 0.0f;

    private float d;

    private int rollDirection = 1;

    /// <summary>
    /// True while the shield ability is on; Attacked ignores damage and defects while either this
    /// or an active shield ability holds.
    /// </summary>
    private bool havingShield;

    private int mirage_direction;

    /// <summary>
    /// Offset of the damage and defect panels from the ship, set to three units up in Start.
    /// </summary>
    private Vector3 dmgPanelPos;

    /// <summary>
    /// Seconds counted with Time.deltaTime since the last fire-defect damage tick.
    /// </summary>
    private float fireDelta;

    /// <summary>
    /// Ship credited with a kill by fire: Attacked takes it from the owner of the bullet that gave
    /// a Fire defect, and STEP deals fire damage only while it is set.
    /// </summary>
    private GameObject whoFired;

    /// <summary>
    /// True for a shot only when this ship has no stored, active or leftover defect; passed to the
    /// bullet pool with each shot.
    /// </summary>
    private bool needShotDefect;

    /// <summary>
    /// Filled by GameStorage.getNearbyFriendly, which also writes both visibility flags through ref
    /// parameters.
    /// </summary>
    private FriendlySpaceship nearbyFriendly;
    private bool visibleInNebulaClouds;

    private bool visibleCommon; // если видимость ниже минимальной, то даже круги врагов не отображаем

    /// <summary>
    /// Square of NearMisslesRange, computed once in Start, so changing NearMisslesRange later does
    /// not change it.
    /// </summary>
    private float _nearMisslesRangeSqr;
    public float NearMisslesRange = 20.0f;

    /// <summary>
    /// barrageCount counts the rockets a barrage has already launched this step (0 to 6) and
    /// ecmExplosions the ECM pulses already shown (0 to 3); both gate the next launch and are reset
    /// in onStepEnd.
    /// </summary>
    private int barrageCount = 0;
    private int trailI = 0;
    private int ecmExplosions = 0;
    private int t_ind = 0;

    private Vector3 correctVector;

    /// <summary>
    /// Gas cloud the ship is inside, passed to Attacked as the attacker for gas damage.
    /// </summary>
    private GameObject curGas;

    /// <summary>
    /// Set in Start by calculatePreferencedDirection when guns turned 40° to 150° outweigh guns
    /// within 40°; CalculatePath then uses its flanking turns near the target instead of a plain
    /// chase.
    /// </summary>
    private bool sideForced = false;

    /// <summary>
    /// Copied into the body renderer's sortingOrder every frame by Update.
    /// </summary>
    public int TEST_SORT;

    private Vector2 targetPos;

    private Vector3 obstacleRayOrigin, obstacleRayTarget1, obstacleRayTarget2, obstacleRayTarget3; //точки для пересечения лучами препятствий
    private float allowedAngleFrom, allowedAngleTo; // допустимы углы, в которых не будет препятствий

    /// <summary>
    /// Default ray length and half-width; Start replaces them with twice the template's maxRange
    /// and maxTurnAngle + 10 clamped to 0..180, so a 60° turn limit sweeps rays over ±70°.
    /// </summary>
    private float obstacleRayDist = 20.0f, obstacleRayAngle = 55;

    private RaycastHit obstacleInfo; //информация о препятствии

    /// <summary>
    /// Start sets it to the common_obstacles and enemy_obstacles layers, so only those layers block
    /// the obstacle rays.
    /// </summary>
    private int layerMask; // битовая маска слоя
    private Templates.WayArc[] wayarcsOrigin;
    private Templates.WayArc wayTmp;

    /// <summary>
    /// Free arcs found by the last FindObstacles sweep; each sweep clears it first.
    /// </summary>
    private System.Collections.ArrayList currentWayarcs = new System.Collections.ArrayList();

    /// <summary>
    /// Threshold set through EmcChance; UseAbilities tries ECM when Random.Range(0, 101) is below
    /// it, so 50 gives 50 chances in 101.
    /// </summary>
    private int Emc_chance = 0;

    private int ind, rnd_ch;

    /// <summary>
    /// Squared distance to the target, compared against squared ability ranges so no square root is
    /// needed.
    /// </summary>
    private float targetTMagn;

    private GameObject gunTmp;

    private Mesh m;
    private Templates.GunTemplate gt;

    /// <summary>
    /// One hidden arc object per gun, in the order of planeTemplate.guns; onSelected shows them all
    /// and onStepStart and onDeselected hide them.
    /// </summary>
    private System.Collections.ArrayList arcObjs;

    /// <summary>
    /// Fan mesh buffer reused for every gun arc: index 0 is the apex and indices 1 to 100 the rim
    /// points.
    /// </summary>
    private Vector3[] vertices = new Vector3[101];

    /// <summary>
    /// Ability chosen for the current step, or none; onStepEnd clears it.
    /// </summary>
    private Abilities.AbilityType activeAbil = Abilities.AbilityType.none;

    /// <summary>
    /// Distance travelled since the last mine; starting at 0.7 lets the first mine drop on the
    /// first STEP call of a mines step.
    /// </summary>
    private float mineDist = 0.7f;

    /// <summary>
    /// Nearest friendly rocket or thorpede within 30 units, looked up by CalculatePath to choose an
    /// evasive turn.
    /// </summary>
    private MissleBehaviour nearMissle;

    /// <summary>
    /// A defect moves through three states: Attacked stores it with earnedDefect set, onStepEnd
    /// turns it into inDefect for the whole next step, and the onStepEnd after that clears it;
    /// between steps Attacked makes it active at once.
    /// </summary>
    private bool earnedDefect;
    private bool inDefect;
    private Defects.Defect currentDefect;

    public float subAiAngle = 15.0f;

    /// <summary>
    /// Compared squared with the squared distance to the target; inside this distance a side-gun
    /// ship switches to its flanking turns.
    /// </summary>
    public float DistanceForPursuit = 40.0f;

    /// <summary>
    /// Prewarp entry settings: the ship starts prewarpBackDist units away from where it was placed
    /// and glides back over 1 / prewarpCoeff seconds (a coefficient of 2 takes half a second) after
    /// a random delay between prewarpDelayFrom and prewarpDelayTo.
    /// </summary>
    public float prewarpCoeff = 1.0f;
    public float prewarpBackDist = 10.0f;
    public float prewarpDelayFrom;
    public float prewarpDelayTo = 1.0f;
    public bool disableAtFinish = true;

    private float prewarpDelay;

    /// <summary>
    /// Value of prewarpT at which prewarpParticle switches on; disableAtFinish turns it off again
    /// in prewarpFinished.
    /// </summary>
    public float prewarpEnableValue = 0.5f;
    public GameObject prewarpParticle;

    /// <summary>
    /// When set, Start fetches a LineRenderer and CalculatePath draws the planned curve into it.
    /// </summary>
    public bool DEBUG_TRACE_TRAJECTORY = false;
    /// <summary>
    /// Holds the body collider; initAbils also clones it for each mirage decoy.
    /// </summary>
    public GameObject colliderGameObject;

    /// <summary>
    /// UseAbilities picks one entry of this set at random with equal odds; if the ship has no
    /// charges of the picked one, TryToUseAbil fails and no ability is used in that branch, even
    /// when another entry is owned.
    /// </summary>
    private Abilities.AbilityType[] abilitiesRocketSet =
    {
        Abilities.AbilityType.mines,
        Abilities.AbilityType.homingThorpede,
        Abilities.AbilityType.homingMissle,
        Abilities.AbilityType.gas,
        Abilities.AbilityType.rocket_barrage,
        Abilities.AbilityType.zond
    };

    /// <summary>
    /// Picked from instead of the rocket set when obstacles are near.
    /// </summary>
    private Abilities.AbilityType[] abilitiesMinesSet =
    {
        Abilities.AbilityType.mines,
        Abilities.AbilityType.gas        
    };

    /// <summary>
    /// Picked from when the 50/50 roll in UseAbilities does not choose the rocket set.
    /// </summary>
    private Abilities.AbilityType[] otherSet =
    {
        Abilities.AbilityType.double_angle,
        Abilities.AbilityType.zond,
        Abilities.AbilityType.rage,
        Abilities.AbilityType.long_range
    };


    /// <summary>
    /// The three ECM pulse effects, created by initAbils only for ships that own ECM.
    /// </summary>
    private GameObject[] ecm_expl = new GameObject[3];
    /// <summary>
    /// Charges left for each ability, indexed like planeTemplate.abilities; initAbils copies the
    /// counts and onStepStart spends one when a step uses the ability.
    /// </summary>
    private int[] abils_counts;

    /// <summary>
    /// Percent chance that UseAbilities tries any ability: Random.Range(0, 101) gives 0 to 100 and
    /// the test is &lt;=, so 70 passes on 71 of 101 outcomes.
    /// </summary>
    public int AbilityUseChance = 70;

    /// <summary>
    /// Two decoy ships created by initAbils when the ship owns mirage, and launched by onStepStart.
    /// </summary>
    private MirageBeh[] mirage_objs = new MirageBeh[2];

    private GameObject mir_tmp;
    private GameObject mir_col;
    private GameObject mir_mesh;
    private GameObject mir_addi;
    private MirageBeh mir_beh;

    /// <summary>
    /// Set by InHiddenArea; while true the ship is hidden from guns unless visibleInNebulaClouds
    /// says otherwise.
    /// </summary>
    private bool hiddenNebula;

    public EnemySpaceship()
    {
    }

    public int getHP()
    {
        return hp;
    }

    /// <summary>
    /// Sets HP to 1 without going through Attacked, so fire effects and the death check are not
    /// triggered.
    /// </summary>
    public void CHEAT_LOW_HP()
    {
        hp = 1;
    }

    /// <summary>
    /// Restores HP from the template; fire effects already lit stay on.
    /// </summary>
    public void CHEAT_FULL_HP()
    {
        hp = planeTemplate.hp;
    }

    /// <summary>
    /// Selection works only between steps and only for a ship that is both shown and visible to
    /// guns: it shows every gun arc, records this ship as the current selection, opens the info
    /// popup and notifies the tutorial at step 7.
    /// </summary>
    public void onSelected()
    {
        if (!States.WorldRunning)
        {
            if (ArrowVisible && VisibleForGuns)
            {
                foreach (GameObject g in arcObjs)
                {
                    g.SetActive(true);
                }
                States.currentSelected = gameObject;
                States.currentSelectedTag = GameObjectTag.ENEMY_SPACESHIP;
                States.infoPopupController.ShowPopup(this);
                if (sel_unit != null)
                    sel_unit.Show();
                if (States.inTutorial && States.tutorialStep == 7) TutorialController.getInstance().activateNextButtonStep7();
            }
        }
    }

    /// <summary>
    /// Runs whether or not onSelected did anything, hiding the arcs, the popup and the selection
    /// marker.
    /// </summary>
    public void onDeselected()
    {
        foreach (GameObject g in arcObjs)
        {
            g.SetActive(false);
        }
        States.infoPopupController.HidePopup();
        if (sel_unit != null)
            sel_unit.Hide();
    }

    public int ExpeditionCost
    {
        get
        {
            return planeTemplate.Expedition_Cost;
        }
    }

    public int ExpeditionExp
    {
        get
        {
            return planeTemplate.Expedition_Exp;
        }
    }

    /// <summary>
    /// Signed angle from the heading to the attack icon, in -180..180 as computed by getAngleDst.
    /// </summary>
    public float AttackIconAngle
    {
        get
        {
            return getAngleDst(base.transform.eulerAngles.z, getAttackIconAngle());
        }
    }

    /// <summary>
    /// Order matters: UpdateCalc plans the path first, and because planning may pick an ability
    /// through UseAbilities, the charge is spent only afterwards; the shield, the vision radius and
    /// the mirage launch then read the ability chosen here.
    /// </summary>
    public void onStepStart()
    {
        if (defectPanel != null)
            defectPanel.SetActive(false);
        UpdateCalc();
        curDistance = 0.0f;
        gasLastSpawnDist = 0.0f;
        forDist = base.transform.position;
        // Guarded by > 0 so the count never goes below zero; selectedAbility is the template index
        // that TryToUseAbil stored.
        if (activeAbil != Abilities.AbilityType.none && abils_counts[selectedAbility] > 0)
        {
            abils_counts[selectedAbility] = abils_counts[selectedAbility] - 1;
        }
        for (int i = 0; i < arcObjs.Count; i++)
        {
            (arcObjs[i] as GameObject).SetActive(false);
        }
        // The shield is shown and the unit registered in States.shieldedUnits for this step;
        // onStepEnd hides it again.
        if (activeAbil == Abilities.AbilityType.shield)
        {
            if (shield != null)
            {
                shield.SetActive(true);
                ButtonSounder.PlayShieldActivateSound();
                States.shieldedUnits.Add(this);
                havingShield = true;
            }
        }
        else if (havingShield)
        {
            havingShield = false;
        }

        // Radar triples the vision radius for the step: a radius of 10 becomes 30, giving a
        // squared area of 900 and a squared third-radius of 100.
        if (activeAbil == Abilities.AbilityType.radar)
        {
            vis_area = 3 * planeTemplate.visionRadius;
        }
        else
        {
            vis_area = planeTemplate.visionRadius;
        }        

        visAreaSqr = Mathf.Pow(vis_area, 2);
        visArea3Sqr = Mathf.Pow(vis_area / 3.0f, 2);

        // For mirage the decoys' headings depend on the icon: within ±5° of the heading they fan
        // out to both sides, otherwise one keeps an offset of 0 and the other mirrors the icon
        // angle.
        if (activeAbil == Abilities.AbilityType.mirage)
        {
            if (AttackIconAngle <= 5.0f && AttackIconAngle >= -5.0f) // чуть-чуть влево и вправо
            {
                mirage_direction = 0;   // нет
            }
            if (AttackIconAngle > 5.0f)
            {
                mirage_direction = -1;  // левее
            }
            if (AttackIconAngle < -5.0f)
            {
                mirage_direction = 1;   // правее
            }
            // Copies which fire effects are lit so the decoys look equally damaged; mirage_objs is
            // filled by initAbils only for ships that own mirage.
            for (int i = 0; i < fireObjects.Length; i++)
            {
                mirage_objs[0].fireObjects[i].SetActive(fireObjects[i].activeSelf);
                mirage_objs[1].fireObjects[i].SetActive(fireObjects[i].activeSelf);
            }
            // With the icon centred the decoys go to two thirds of the turn limit on either side
            // of the icon angle: with maxTurnAngle 60 and an icon angle of 2 they get -38 and 42.
            if (mirage_direction == 0)
            {
                mirage_objs[0].Launch(this, -(planeTemplate.maxTurnAngle / 3 * 2) + AttackIconAngle);
                mirage_objs[1].Launch(this, (planeTemplate.maxTurnAngle / 3 * 2) + AttackIconAngle);
            }
            else
            {
                mirage_objs[0].Launch(this, 0);
                mirage_objs[1].Launch(this, -AttackIconAngle);
            }
            // Run twice because the curve's second point reads point4 before point4 is refreshed;
            // the first pass uses the old end point and the second uses the new one.
            CalculateMiragePath();
            CalculateMiragePath();
        }

        if (sel_unit != null)
            sel_unit.Hide();

        // During the move the pictogram is hidden and any fire effect that Attacked lit is shown
        // again.
        if (ENABLE_PICTOGRAM)
        {
            if (PICTOGRAM.activeSelf == true)
            {
                PICTOGRAM.SetActive(false);
                for (int i = 0; i < fireObjects.Length; i++)
                {
                    if (fireStates[i])
                        fireObjects[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Order matters: an active defect ends first and only then does a stored one become active, so
    /// each defect lasts the step that follows the hit.
    /// </summary>
    public void onStepEnd()
    {
        selectedAbility = 0;

        if (ENABLE_PICTOGRAM)
        {
            // Between steps a live ship shows its pictogram only when zoomed in enough and
            // visible, hiding the lit fire effects behind it; otherwise the lit fire effects are
            // shown.
            if (isAlive())
            {
                if (States.currentZoom >= PICTOGRAM_ZOOM_ENABLE && ArrowVisible && VisibleForGuns)
                {
                    if (PICTOGRAM.activeSelf == false)
                    {
                        PICTOGRAM.SetActive(true);
                        if (PICTOGRAM_ZOOM)
                        {
                            tmpVec.x = (States.currentZoom) / 20.0f * PICTOGRAM_SIZE_COEFF;
                            tmpVec.y = (States.currentZoom) / 20.0f * PICTOGRAM_SIZE_COEFF;
                            tmpVec.z = 1.0f;

                            PICTOGRAM.transform.localScale = tmpVec;
                        }
                        for (int i = 0; i < fireObjects.Length; i++)
                        {
                            if (fireStates[i])
                                fireObjects[i].SetActive(false);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < fireObjects.Length; i++)
                    {
                        if (fireStates[i])
                            fireObjects[i].SetActive(true);
                    }
                }
            }
            else
            {                
                PICTOGRAM.SetActive(false);
            }
        }

        // Resets progress so the next STEP starts at the beginning of the new curve.
        t = 0;

        if (shield != null)
        {
            shield.SetActive(false);
        }

        if (inDefect)
        {
            inDefect = false;
            currentDefect = null;
            if (defectPanel != null)
                defectPanel.SetActive(false);
        }

        if (earnedDefect)
        {
            earnedDefect = false;
            inDefect = true;
            if (defectPanel != null)
                defectPanel.SetActive(true);
        }

        // When a defect is active the ability and limit reset is skipped, so minLen, maxLen,
        // maxAngle and the smoothing keep whatever the last ability set for the defect step.
        if (activeAbil != Abilities.AbilityType.none && !inDefect)
        {
            activeAbil = Abilities.AbilityType.none;
            AbilitySwithed();
        }

        if (!inDefect)
        {
            maxLen = planeTemplate.maxRange;
            minLen = planeTemplate.minRange;
            lowSmooth = planeTemplate.lowerSmooth;
            upSmooth = planeTemplate.upperSmooth;
            maxAngle = planeTemplate.maxTurnAngle;
        }
        
        // The remaining per-step ability state is cleared whatever happened above.
        activeAbil = Abilities.AbilityType.none;
        rocketLaunched = false;
        barrageCount = 0;
        gasLastSpawnDist = 0.0f;
        mineDist = 0.7f;

        ecmExplosions = 0;

        // ECM pulses stay visible for three more seconds before deactiveEcm hides them.
        if (ecm_expl[0] != null && ecm_expl[0].activeSelf)
        {
            doLater(3.0f, deactiveEcm);
        }
    }

    private void deactiveEcm()
    {
        for (int i = 0; i < 3; i++)
        {
            if (ecm_expl[i] != null)
            {
                ecm_expl[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// The pictogram follows zoom only between steps and outside prewarp; the tap area is rescaled
    /// on every zoom change.
    /// </summary>
    public void onZoomChanged()
    {
        if (ENABLE_PICTOGRAM)
        {
            if (isAlive())
            {
                if (!States.WorldRunning && !States.prewarpInWork)
                {
                    if (States.currentZoom >= PICTOGRAM_ZOOM_ENABLE && ArrowVisible && VisibleForGuns)
                    {
                        PICTOGRAM.SetActive(true);
                        if (PICTOGRAM_ZOOM)
                        {
                            tmpVec.x = (States.currentZoom) / 20.0f * PICTOGRAM_SIZE_COEFF;
                            tmpVec.y = (States.currentZoom) / 20.0f * PICTOGRAM_SIZE_COEFF;
                            tmpVec.z = 1.0f;

                            PICTOGRAM.transform.localScale = tmpVec;
                        }

                        for (int i = 0; i < fireObjects.Length; i++)
                        {
                            if (fireStates[i])
                                fireObjects[i].SetActive(false);
                        }
                    }
                    else
                    {
                        PICTOGRAM.SetActive(false);
                        for (int i = 0; i < fireObjects.Length; i++)
                        {
                            if (fireStates[i])
                                fireObjects[i].SetActive(true);
                        }
                    }
                }
            }
            else
            {                
                PICTOGRAM.SetActive(false);
            }
        }

        if (tapArea != null)
        {
            tmpVec.x = (States.currentZoom) / 20.0f;
            tmpVec.y = (States.currentZoom) / 20.0f;
            tmpVec.z = 1.0f;
            tapArea.transform.localScale = tmpVec;
        }
    }

    public Templates.PlaneTemplate getPlaneTemplate()
    {
        return planeTemplate;
    }

    /// <summary>
    /// True for a stored, active or leftover defect; STEP uses it to decide whether this ship's
    /// shots may carry defects.
    /// </summary>
    public bool isDefected()
    {
        if (earnedDefect || inDefect || currentDefect != null)
            return true;
        return false;
    }

    public System.Collections.ArrayList getGuns()
    {
        return planeTemplate.guns;
    }

    /// <summary>
    /// Hidden from guns only inside a hiding nebula while visibleInNebulaClouds is false.
    /// </summary>
    public bool VisibleForGuns
    {
        get
        {
            if (hiddenNebula && !visibleInNebulaClouds)
            {
                return false;
            }
            return true;
        }
    }

    public bool ArrowVisible
    {
        get
        {
            return visibleCommon;
        }
    }

    public float NearMisslesRangeSqr
    {
        get
        {
            return _nearMisslesRangeSqr;
        }
    }

    /// <summary>
    /// Refreshes the nearest friendly and both visibility flags; skipped once the ship has
    /// exploded.
    /// </summary>
    public void CalcNearby()
    {
        if (!exploded)
        {
            nearbyFriendly = GameStorage.getInstance().getNearbyFriendly(this, ref visibleCommon, ref visibleInNebulaClouds);
        }
    }

    /// <summary>
    /// Passed to each mine launch and flipped between +1 and -1 after every drop.
    /// </summary>
    private int mines_b = 1;

    /// <summary>
    /// Advances the ship by one fixed-timestep tick of the current step: shows or hides the body
    /// and trails by visibility, reloads and fires guns, applies gas and fire damage, moves along
    /// the curve, triggers ability effects at their t thresholds and moves the panels along. Does
    /// nothing after destruction.
    /// </summary>
    public void STEP()
    {
        if (!exploded)
        {
            bodyMeshRenderer.enabled = VisibleForGuns;
            for (trailI = 0; trailI < trails.Length; trailI++)
            {
                trails[trailI].SetActive(VisibleForGuns);
            }            
            // Guns neither reload nor fire while an ability locks them or a DisableGuns defect is
            // active.
            if (!Abilities.getLockGun(activeAbil))
            {
                if (!(inDefect && currentDefect.GetType() == typeof(Defects.DisableGuns)))
                {
                    // 2. Уменьшить время перезарядки у орудий
                    // 3. Если орудие готово - выстрелить
                    for (i = 0; i < planeTemplate.guns.Count; i++)
                    {
                        // Reload: shotTime counts down by the fixed timestep, twice as fast under
                        // rage, so a 1 second reuse takes 0.5 seconds with rage.
                        if ((planeTemplate.guns[i] as Templates.GunOnShuttle).ready == false)
                        {
                            if ((planeTemplate.guns[i] as Templates.GunOnShuttle).shotTime > 0.0f)
                            {
                                if (activeAbil == Abilities.AbilityType.rage)
                                {
                                    (planeTemplate.guns[i] as Templates.GunOnShuttle).shotTime -=
                                    (Time.fixedDeltaTime * 2);
                                }
                                else
                                {
                                    (planeTemplate.guns[i] as Templates.GunOnShuttle).shotTime -=
                                    Time.fixedDeltaTime;
                                }
                            }
                            // Once the countdown reaches zero it is clamped to 0 and the gun stays
                            // ready until it has a target.
                            if ((planeTemplate.guns[i] as Templates.GunOnShuttle).shotTime <= 0.0f)
                            {
                                (planeTemplate.guns[i] as Templates.GunOnShuttle).ready = true;
                                (planeTemplate.guns[i] as Templates.GunOnShuttle).shotTime = 0.0f;
                            }
                        }

                        // Если орудие готово и имеет цель, то ведем по цели огонь
                        if ((planeTemplate.guns[i] as Templates.GunOnShuttle).ready == true
                            && (planeTemplate.guns[i] as Templates.GunOnShuttle).target != null)
                        {
                            // The muzzle is found by transforming the negated gun offset, the same
                            // negation createArcs uses to place the arc.
                            enemy = ((planeTemplate.guns[i] as Templates.GunOnShuttle).target as GameObject);

                            f = selfTransform.TransformPoint(-(planeTemplate.guns[i] as Templates.GunOnShuttle).pos);
                            // Shots carry defects only while this ship has no defect of its own.
                            needShotDefect = !isDefected();
                            BulletPoolManager.getInstance().shotBullet(BulletSide.ENEMY,
                            gameObject, f,
                            enemy.transform.position,
                            (planeTemplate.guns[i] as Templates.GunOnShuttle).gunTempl.damageMin,
                            (planeTemplate.guns[i] as Templates.GunOnShuttle).gunTempl.damageMax,
                            (planeTemplate.guns[i] as Templates.GunOnShuttle).gunTempl.bulletSpeed,
                            (planeTemplate.guns[i] as Templates.GunOnShuttle).gunTempl.gunType,
                            (planeTemplate.guns[i] as Templates.GunOnShuttle).gunTempl.attackRange,
                            (planeTemplate.guns[i] as Templates.GunOnShuttle).gunTempl.bulletDispersion,
                            (planeTemplate.guns[i] as Templates.GunOnShuttle).gunTempl,
                            needShotDefect);

                            (planeTemplate.guns[i] as Templates.GunOnShuttle).ready = false;
                            (planeTemplate.guns[i] as Templates.GunOnShuttle).shotTime =
                                (planeTemplate.guns[i] as Templates.GunOnShuttle).gunTempl.reuse;
                        }
                    }
                }
            }

            // Если нахожусь в облаке, то наношу урон
            if (underGas && Time.time >= lastGasBurned + 0.3f)
            {
                // Gas damage comes from the template and plane type and is timed on Time.time,
                // independent of the step progress t.
                Attacked(Abilities.GasParameters.getGasDamage(planeTemplate, planeTemplateId), curGas, KillType.BY_GAS);
                lastGasBurned = Time.time;
            }

            // Fire defect: every fireReuse seconds it deals a fixed share of maximum HP, rounded;
            // with 200 maximum HP and fireDamage 0.05 each tick takes 10. The timer still resets
            // when whoFired is null, but no damage is dealt then.
            if (inDefect && currentDefect.GetType() == typeof(Defects.Fire))
            {
                if (fireDelta >= (currentDefect as Defects.Fire).fireReuse)
                {
                    if (whoFired != null)
                    {
                        Attacked((int)Mathf.Round(
                            planeTemplate.hp * (currentDefect as Defects.Fire).fireDamage
                            ),
                            whoFired,
                            KillType.BY_FIRE
                            );
                    }
                    fireDelta = 0.0f;
                }
                fireDelta += Time.deltaTime;
            }

            // Progress grows by fixedDeltaTime / STEP_TIME per call and is clamped to 0..1; with a
            // 0.02 s timestep and a STEP_TIME of 2 the curve takes 100 calls.
            t += Time.fixedDeltaTime / GameStorage.STEP_TIME;
            t = Mathf.Clamp01(t);

            // Abilities.MoveFunc evaluates the curve at t, giving the new position in x and y and
            // a heading in f2tmp.
            Abilities.MoveFunc(t, point1, point2, point3, point4, out x, out y, out f2tmp);
            tmpVec.x = x;
            tmpVec.y = y;
            tmpVec.z = selfTransform.position.z;

            // Adds this tick's travel to the distance counted for mine drops.
            mineDist += (forDist - tmpVec).magnitude;

            // Поворачиваем корабль
            if (activeAbil == Abilities.AbilityType.halfRoundTurn)
            {
                f2tmp += abilRandonRotateDirection * 180 * t;
            }
            else if (activeAbil == Abilities.AbilityType.turnAround)
            {
                f2tmp += abilRandonRotateDirection * 360 * t;
            }

            if (activeAbil == Abilities.AbilityType.zond && t >= 0.5f && !rocketLaunched)
            {
                MisslePoolManager.getInstance().LaunchZond(MissleSide.ENEMY, this);
                rocketLaunched = true;
            }

            // ECM fires three pulses at t = 0, 0.5 and 1, each clearing nearby missiles;
            // ecmExplosions makes each pulse fire once and in order.
            if (activeAbil == Abilities.AbilityType.emc && t >= 0.0f && ecmExplosions == 0)
            {
                ecm_expl[0].SetActive(true);
                ecmExplosions = 1;
                MisslePoolManager.getInstance().ECM_DestroyAllNearbyMissles(gameObject);
            }
            if (activeAbil == Abilities.AbilityType.emc && t >= 0.5f && ecmExplosions == 1)
            {
                ecm_expl[1].SetActive(true);
                ecmExplosions = 2;
                MisslePoolManager.getInstance().ECM_DestroyAllNearbyMissles(gameObject);
            }
            if (activeAbil == Abilities.AbilityType.emc && t >= 1.0f && ecmExplosions == 2)
            {
                ecm_expl[2].SetActive(true);
                ecmExplosions = 3;
                MisslePoolManager.getInstance().ECM_DestroyAllNearbyMissles(gameObject);
            }

            // The barrage launches six rockets at t = 0.2 to 0.7 in steps of 0.1; the checks run
            // in sequence, so if t has passed several thresholds in one call, several rockets
            // leave in that call.
            if (activeAbil == Abilities.AbilityType.rocket_barrage && t >= 0.2f && barrageCount == 0)
            {
                MisslePoolManager.getInstance().LaunchRocket(MissleSide.ENEMY, this);
                barrageCount++;
            }
            if (activeAbil == Abilities.AbilityType.rocket_barrage && t >= 0.3f && barrageCount == 1)
            {
                MisslePoolManager.getInstance().LaunchRocket(MissleSide.ENEMY, this);
                barrageCount++;
            }
            if (activeAbil == Abilities.AbilityType.rocket_barrage && t >= 0.4f && barrageCount == 2)
            {
                MisslePoolManager.getInstance().LaunchRocket(MissleSide.ENEMY, this);
                barrageCount++;
            }
            if (activeAbil == Abilities.AbilityType.rocket_barrage && t >= 0.5f && barrageCount == 3)
            {
                MisslePoolManager.getInstance().LaunchRocket(MissleSide.ENEMY, this);
                barrageCount++;
            }
            if (activeAbil == Abilities.AbilityType.rocket_barrage && t >= 0.6f && barrageCount == 4)
            {
                MisslePoolManager.getInstance().LaunchRocket(MissleSide.ENEMY, this);
                barrageCount++;
            }
            if (activeAbil == Abilities.AbilityType.rocket_barrage && t >= 0.7f && barrageCount == 5)
            {
                MisslePoolManager.getInstance().LaunchRocket(MissleSide.ENEMY, this);
                barrageCount++;
            }

            // Single launches happen once at mid-step; when mines are active instead, a mine drops
            // each time mineDist reaches 0.7 units and the counter restarts from 0.
            if (activeAbil == Abilities.AbilityType.homingMissle && t >= 0.5f && !rocketLaunched)
            {
                MisslePoolManager.getInstance().LaunchRocket(MissleSide.ENEMY, this);
                rocketLaunched = true;
            }
            else if (activeAbil == Abilities.AbilityType.homingThorpede && t >= 0.5f && !rocketLaunched)
            {
                MisslePoolManager.getInstance().LaunchThorpede(MissleSide.ENEMY, this);
                rocketLaunched = true;
            }
            else if (activeAbil == Abilities.AbilityType.gas && t >= 0.5f && !rocketLaunched)
            {
                MisslePoolManager.getInstance().LaunchGas(MissleSide.ENEMY, this);
                rocketLaunched = true;
            }

            else if (activeAbil == Abilities.AbilityType.mines && mineDist >= 0.7f)
            {
                MisslePoolManager.getInstance().LaunchMine(MissleSide.ENEMY, this, mines_b);
                mines_b *= -1;
                mineDist = 0.0f;
            }

            if (f2tmp != 10000f)
            {
                // Y is fixed at 180 and the curve heading goes into Z.
                selfTransform.eulerAngles = new Vector3(0, 180f, f2tmp);
            }

            // Если есть дамагепанель, то поворачиваем ее в буквальном смысле на месте, перемещение по DAMAGE_PANEL_ROTATION
            if (damagePanel != null)
            {
                // The panels stay unrotated and are placed before the ship moves, so they follow
                // the position from the start of this tick.
                damagePanelRotation.Set(0f, 0f, 0f);
                damagePanelTransform.eulerAngles = damagePanelRotation;
                damagePanelTransform.position = dmgPanelPos + selfTransform.position;
            }

            // Если есть дефектпанель, то поворачиваем ее в буквальном смысле на месте, перемещение по DAMAGE_PANEL_ROTATION
            if (defectPanel != null)
            {
                damagePanelRotation.Set(0f, 0f, 0f);
                defectPanelTransform.eulerAngles = damagePanelRotation;
                defectPanelTransform.position = dmgPanelPos + selfTransform.position;
            }

            // forDist is stored after the move so the next tick measures only its own travel.
            selfTransform.position = tmpVec;
            forDist = selfTransform.position;
        }
    }

    /// <summary>
    /// Вызывается из RocketMine, если мы в область газа вошли
    /// </summary>
    /// <param name="gas"></param>
    public void onGasAreaEnter(GameObject gas)
    {
        curGas = gas;
        underGas = true;
    }

    /// <summary>
    /// Clearing underGas stops the gas ticks from the next STEP call on.
    /// </summary>
    public void onGasAreaLeave()
    {
        curGas = null;
        underGas = false;
    }

    /// <summary>
    /// Bearing of the mouse cursor from the ship, measured from TagsStorage.oneVec in 0..360: the
    /// cross product's sign picks between the unsigned angle and 360 minus it, so a cursor 90° off
    /// on the positive-cross side gives 270.
    /// </summary>
    private float getAttackAngle()
    {
        v2tmp1 = TagsStorage.oneVec;
        v2tmp2 = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x - this.transform.position.x,
            Camera.main.ScreenToWorldPoint(Input.mousePosition).y - this.transform.position.y);

        f1tmp = (v2tmp1.x * v2tmp2.y - v2tmp1.y * v2tmp2.x);
        f2tmp = Vector2.Angle(v2tmp1, v2tmp2);

        if (f1tmp <= 0.0f)            
        {
            return f2tmp;
        }
        else
        {        
            return 180.0f - f2tmp + 180.0f;
        }
    }

    /// <summary>
    /// Sums the minimum damage of guns turned within ±40° against guns turned 40° to 150° either
    /// way; guns beyond 150° count for neither. One 10-damage gun at 0° and two 8-damage guns at
    /// ±90° give 16 against 10, so sideForced is set.
    /// </summary>
    private void calculatePreferencedDirection()
    {
        int d1 = 0, d2 = 0;
        Templates.GunTemplate gt;
        foreach (Templates.GunOnShuttle g in planeTemplate.guns)
        {
            gt = Templates.getInstance().getGunTemplate(g.gunId);
            if (g.turnAngle <= 40.0f && g.turnAngle >= -40.0f)
            {
                d2 += gt.damageMin;
            }
            else if ((g.turnAngle > 40.0f && g.turnAngle <= 150.0f) || (g.turnAngle < -40.0f && g.turnAngle >= -150.0f))
            {
                d1 += gt.damageMin;
            }
        }

        if (d1 > d2)
        {
            sideForced = true;
        }
    }

    /// <summary>
    /// Same bearing rule as getAttackAngle, measured to the attack icon instead of the cursor;
    /// CalculatePath, the mirage planner and AttackIconAngle feed it to getAngleDst.
    /// </summary>
    private float getAttackIconAngle()
    {
        v2tmp1 = TagsStorage.oneVec;
        v2tmp2 = new Vector2(attackIcon.transform.position.x - this.transform.position.x,
            attackIcon.transform.position.y - this.transform.position.y);

        f1tmp = (v2tmp1.x * v2tmp2.y - v2tmp1.y * v2tmp2.x);
        f2tmp = Vector2.Angle(v2tmp1, v2tmp2);

        if (f1tmp <= 0.0f)            
        {
            return f2tmp;
        }
        else
        {        
            return 180.0f - f2tmp + 180.0f;
        }
    }    

    private void Update()
    {
        bodyMeshRenderer.sortingOrder = TEST_SORT;
    }

    private void UpdateCalc()
    {
        // Each pass may also roll abilities through UseAbilities, so a later successful pick
        // replaces an earlier one, and only the final selectedAbility is charged in onStepStart.
        CalculatePath();
        //переcчитывается потому что из-за задержек в определении угла возникает момент, когда мы уже изменили attackIcon,
        //а угол не изменился, вследствии чего самолет уходит по дуге с бОльшим радиусом. Опытным путем выяснили, что
        //двух перерасчетов достаточно

        CalculatePath();
    }

    /// <summary>
    /// Only hides the visual; havingShield keeps its value.
    /// </summary>
    public void closeShield()
    {
        if (shield != null)
        {
            shield.SetActive(false);
        }
    }

    public int EmcChance
    {
        set
        {
            Emc_chance = value;
        }
    }

    // находим ближйшие препятствия по сторонам от корабля
    private float FindObstacles()
    {
        // Sweeps rays 1° apart from +obstacleRayAngle down to -obstacleRayAngle around the heading
        // and records each run of clear rays as an arc from its first clear angle to its last; the
        // widest arc's centre is returned. With obstacleRayAngle 70 and the first block at 20, the
        // arc runs from 70 to 21 with centre 45.5.
        currentWayarcs.Clear();
        obstacleRayOrigin.Set(this.transform.position.x, this.transform.position.y, this.transform.position.z);

        // заранее неверная inverse дуга
        wayTmp = new Templates.WayArc();
        // -450 marks an arc end that has not been set yet; real sweep angles stay within ±180.
        wayTmp.to = -450.0f;
        wayTmp.from = -450.0f;

        f1tmp = obstacleRayAngle;

        bool began = false, ended = false;
        while (f1tmp >= -obstacleRayAngle)
        {
            // Each ray points along -States.oneVec1 turned by the heading and the sweep angle, and
            // reaches obstacleRayDist.
            v2tmp1 = Quaternion.Euler(0, 0, -this.transform.eulerAngles.z - f1tmp) * -States.oneVec1 * obstacleRayDist;
            obstacleRayTarget1.Set(v2tmp1.x, v2tmp1.y, 0);
            if (Physics2D.Raycast(obstacleRayOrigin, obstacleRayTarget1, obstacleRayDist, layerMask))
            {
                // A blocked ray closes an open arc; its end is set one degree back, at the last
                // clear angle.
                if (began && !ended)
                {
                    wayTmp.to = f1tmp + 1.0f;
                    wayTmp.center = (wayTmp.from + wayTmp.to) / 2;
                    wayTmp.size = Vector2.Angle(Quaternion.Euler(0, 0, wayTmp.from) * -States.oneVec1, Quaternion.Euler(0, 0, wayTmp.to) * -States.oneVec1);
                    currentWayarcs.Add(wayTmp);

                    wayTmp = new Templates.WayArc();
                    wayTmp.from = -450.0f;
                    wayTmp.to = -450.0f;
                    began = false;
                    ended = false;
                }
            }
            else if (!began)
            {
                // The first clear ray after a block, or at the start of the sweep, starts a new
                // arc.
                wayTmp.from = f1tmp;
                began = true;
            }
            f1tmp -= 1.0f;
        }
        // An arc still open when the sweep ends is closed at -maxAngle rather than at the last
        // ray.
        if (wayTmp.from != -450.0f && wayTmp.to == -450.0f)
        {
            wayTmp.to = -maxAngle;
            wayTmp.center = (wayTmp.from + wayTmp.to) / 2;
            wayTmp.size = Vector2.Angle(Quaternion.Euler(0, 0, wayTmp.from) * -States.oneVec1, Quaternion.Euler(0, 0, wayTmp.to) * -States.oneVec1);
            currentWayarcs.Add(wayTmp);
        }

        if (currentWayarcs.Count > 0)
        {
            // Picks the widest arc; ties keep the earlier arc, since only a strictly larger size
            // replaces it.
            wayTmp = (Templates.WayArc)currentWayarcs[0];
            f1tmp = wayTmp.size;
            foreach (Templates.WayArc wa1 in currentWayarcs)
            {
                v2tmp1 = Quaternion.Euler(0, 0, -this.transform.eulerAngles.z - wa1.from) * -States.oneVec1 * obstacleRayDist;
                obstacleRayTarget1.Set(v2tmp1.x, 0, v2tmp1.y);

                v2tmp1 = Quaternion.Euler(0, 0, -this.transform.eulerAngles.z - wa1.center) * -States.oneVec1 * obstacleRayDist;
                obstacleRayTarget1.Set(v2tmp1.x, 0, v2tmp1.y);

                v2tmp1 = Quaternion.Euler(0, 0, -this.transform.eulerAngles.z - wa1.to) * -States.oneVec1 * obstacleRayDist;
                obstacleRayTarget1.Set(v2tmp1.x, 0, v2tmp1.y);
                if (wa1.size > f1tmp)
                {
                    wayTmp = wa1;
                    f1tmp = wayTmp.size;
                }
            }
            return wayTmp.center;
        }
        // With every ray blocked no arc exists, so a random angle within ±maxAngle is returned.
        return UnityEngine.Random.Range(-maxAngle, maxAngle);
    }

    /// <summary>
    /// Picks at most one ability per call through TryToUseAbil and returns as soon as one succeeds.
    /// Near obstacles only mines or gas are tried; in the open ECM comes first, then, with a
    /// target, shield or mirage, close-range turns, double throttle at long range, and finally a
    /// 50/50 pick between the rocket set and the other set. Nothing happens while a defect is
    /// stored or active.
    /// </summary>
    private void UseAbilities(FriendlySpaceship targetT, bool inObstacles)
    {
        // Если не в дефекте
        if (!earnedDefect && !inDefect)
        {
            if (UnityEngine.Random.Range(0, 101) <= AbilityUseChance)
            {
                // Near obstacles the mine and gas set is used; if the random pick is not owned, no
                // ability is used.
                if (inObstacles)
                {
                    if (haveAbil(Abilities.AbilityType.mines) || 
                        haveAbil(Abilities.AbilityType.gas)
                        )
                    {
                        if (TryToUseAbil(abilitiesMinesSet[UnityEngine.Random.Range(0, abilitiesMinesSet.Length)]))
                        {
                            return;
                        }
                    }
                }
                else
                {
                    if (haveAbil(Abilities.AbilityType.emc))
                    {
                        if (UnityEngine.Random.Range(0, 101) < Emc_chance)
                        {
                            if (TryToUseAbil(Abilities.AbilityType.emc))
                            {
                                return;
                            }
                        }
                    }

                    if (targetT != null)
                    {
                        // 0 tries shield, 1 tries mirage and 2 skips both, each about a third of
                        // the time, and only when both are owned.
                        rnd_ch = UnityEngine.Random.Range(0, 3);

                        if (haveAbil(Abilities.AbilityType.mirage) && haveAbil(Abilities.AbilityType.shield))
                        {
                            if (rnd_ch == 0)
                            {
                                if (TryToUseAbil(Abilities.AbilityType.shield))
                                {
                                    return;
                                }
                            }
                            else if (rnd_ch == 1)
                            {
                                if (TryToUseAbil(Abilities.AbilityType.mirage))
                                {
                                    return;
                                }
                            }
                        }

                        // Squared distance in the XY plane to the target.
                        targetTMagn = (
                            new Vector2(selfTransform.position.x, selfTransform.position.y) -
                            new Vector2(targetT.SelfTransform.position.x, targetT.SelfTransform.position.y)).sqrMagnitude;

                        // Within close range one of three random orders is tried among half-round
                        // turn, full turn and mirage; the third order never tries mirage.
                        if (targetTMagn <= Mathf.Pow(Abilities.aiUse180360abilitiesRange, 2))
                        {
                            rnd_ch = UnityEngine.Random.Range(0, 3);
                            if (rnd_ch == 0)
                            {
                                if (TryToUseAbil(Abilities.AbilityType.halfRoundTurn))
                                {
                                    return;
                                }
                                if (TryToUseAbil(Abilities.AbilityType.turnAround))
                                {
                                    return;
                                }
                                if (TryToUseAbil(Abilities.AbilityType.mirage))
                                {
                                    return;
                                }
                            }
                            else if (rnd_ch == 1)
                            {
                                if (TryToUseAbil(Abilities.AbilityType.mirage))
                                {
                                    return;
                                }
                                if (TryToUseAbil(Abilities.AbilityType.halfRoundTurn))
                                {
                                    return;
                                }
                                if (TryToUseAbil(Abilities.AbilityType.turnAround))
                                {
                                    return;
                                }
                            }
                            else if (rnd_ch == 2)
                            {
                                if (TryToUseAbil(Abilities.AbilityType.halfRoundTurn))
                                {
                                    return;
                                }
                                if (TryToUseAbil(Abilities.AbilityType.turnAround))
                                {
                                    return;
                                }
                            }
                        }

                        // Double throttle is tried only at long range, after the close-range turns
                        // failed or did not apply.
                        if (targetTMagn >= Mathf.Pow(Abilities.aiUseDTRange, 2))
                        {
                            if (TryToUseAbil(Abilities.AbilityType.doubleThrottle))
                            {
                                return;
                            }
                        }

                        // The rocket set is rolled only when at least one of its launchable
                        // abilities is owned; zond is in the set but does not count for this
                        // check.
                        rnd_ch = UnityEngine.Random.Range(0, 2);
                        if (rnd_ch == 0)
                        {
                            if (haveAbil(Abilities.AbilityType.mines) ||
                                    haveAbil(Abilities.AbilityType.rocket_barrage) ||
                                    haveAbil(Abilities.AbilityType.homingMissle) ||
                                    haveAbil(Abilities.AbilityType.homingThorpede) ||
                                    haveAbil(Abilities.AbilityType.gas)
                                    )
                            {
                                if (TryToUseAbil(abilitiesRocketSet[UnityEngine.Random.Range(0, abilitiesRocketSet.Length)]))
                                {
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (TryToUseAbil(otherSet[UnityEngine.Random.Range(0, otherSet.Length)]))
                                return;
                        }
                    }
                }
            }

        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Builds one fan mesh per gun to show its firing arc: an apex plus 100 rim points at
    /// attackRange swept from -attackAngle to +attackAngle, and 99 triangles. The mesh comes from
    /// the gun template's prefab or the default prefab, is parented to the ship, turned by the
    /// gun's turnAngle, offset by its negated position and left hidden for onSelected.
    /// </summary>
    private void createArcs()
    {
        arcObjs = new System.Collections.ArrayList();
        foreach (Templates.GunOnShuttle gos in planeTemplate.guns)
        {
            gt = Templates.getInstance().getGunTemplate(gos.gunId);

            if (gt.arcPrefab == null)
            {
                gunTmp = (GameObject)Instantiate(Resources.Load("prefab/gunArcPrefab"),
                            this.transform.position,
                            Quaternion.Euler(0, 0, this.transform.eulerAngles.z));
            }
            else
            {
                gunTmp = Instantiate(gt.arcPrefab,
                            this.transform.position,
                            Quaternion.Euler(0, 0, this.transform.eulerAngles.z));
            }

            m = gunTmp.GetComponent<MeshFilter>().mesh;

            m.Clear();

            vertices[0] = new Vector3(0, 0, 1);
            d = gt.attackRange;

            i = 1;
            // The angle step is 2 × attackAngle / 100, so a 30° arc uses 0.6° steps; the break at
            // 101 keeps float rounding from writing past the buffer.
            for (float ang = -gt.attackAngle; ang <= gt.attackAngle; ang += (2.0f * gt.attackAngle) / 100)
            {
                f = Quaternion.Euler(0, 0, ang) * new Vector2(0, -d);
                vertices[i] = new Vector3(f.x, f.y, 0);
                ++i;
                if (i == 101)
                {
                    break;
                }
            }

            // Sized 303, but only 99 triangles (297 entries) are filled; the rest stay 0 and form
            // degenerate triangles.
            int[] triangles = new int[vertices.Length * 3];
            int ind = 0;

            for (i = 0; i < 99; i++)
            {
                triangles[ind * 3] = 0;
                triangles[ind * 3 + 1] = i + 1;
                triangles[ind * 3 + 2] = i + 2;
                ind++;
            }

            // UVs reuse each vertex's X and Y.
            Vector2[] UVs = new Vector2[vertices.Length];
            for (i = 0; i < UVs.Length; i++)
            {
                UVs[i] = new Vector2(vertices[i].x, vertices[i].y);
            }

            m.vertices = vertices;
            m.triangles = triangles;
            m.uv = UVs;

            m.RecalculateBounds();
            m.RecalculateNormals();

            arcObjs.Add(gunTmp);

            gunTmp.transform.SetParent(transform);
            gunTmp.transform.localEulerAngles = new Vector3(0, 0, gos.turnAngle);
            gunTmp.transform.localPosition -= new Vector3(gos.pos.x, gos.pos.y, 0);

            gunTmp.SetActive(false);
            // Debug only: also places the test mesh at each gun.
            if (DEBUG_TEST_GUN_MESH)
            {
                gunTmp = Instantiate(Templates.getInstance().DEBUG_TEST_MESH,
                            this.transform.position,
                            Quaternion.Euler(0, gos.turnAngle, 0));

                gunTmp.transform.SetParent(this.transform);
                gunTmp.transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.z + gos.turnAngle, 0);
                gunTmp.transform.localPosition -= new Vector3(gos.pos.x, gos.pos.y, 0);
            }
        }

    }
    private int abilRandonRotateDirection;

    /// <summary>
    /// True when any template entry with this ID still has a non-zero charge count.
    /// </summary>
    private bool haveAbil(Abilities.AbilityType abil)
    {
        for (int i4 = 0; i4 < planeTemplate.abilities.Count; i4++)
        {
            if (planeTemplate.abilities[i4].ID == (int)abil)
            {
                if (abils_counts[i4] != 0)
                    return true;
            }
        }
        return false;
    }

    private bool abilityInReuse;
    private int selectedAbility;

    public bool UnderLongRangeAbility
    {
        get
        {
            return activeAbil == Abilities.AbilityType.long_range;
        }
    }

    public bool UnderDoubleAngleAbility
    {
        get
        {
            return activeAbil == Abilities.AbilityType.double_angle;
        }
    }

    /// <summary>
    /// Sets the movement limits for activeAbil. Most abilities use the template's normal limits;
    /// half-round turn fixes the length at minRange with no turn; turn-around fixes it at 0.7 of
    /// maxRange (14 for a range of 20) with the 360 smoothing; mirage fixes it halfway between the
    /// ranges (15 for 10 and 20); double throttle doubles both ranges. Radar and rage are not
    /// listed, so they keep the limits already set.
    /// </summary>
    private void AbilitySwithed()
    {

        if (activeAbil == Abilities.AbilityType.none
            || activeAbil == Abilities.AbilityType.double_angle
            || activeAbil == Abilities.AbilityType.long_range
            || activeAbil == Abilities.AbilityType.emc
            || activeAbil == Abilities.AbilityType.rocket_barrage
            || activeAbil == Abilities.AbilityType.zond
            || activeAbil == Abilities.AbilityType.gas
            || activeAbil == Abilities.AbilityType.homingMissle
            || activeAbil == Abilities.AbilityType.homingThorpede
            || activeAbil == Abilities.AbilityType.mines
            || activeAbil == Abilities.AbilityType.shield)
        {
            maxLen = planeTemplate.maxRange;
            minLen = planeTemplate.minRange;
            lowSmooth = planeTemplate.lowerSmooth;
            upSmooth = planeTemplate.upperSmooth;
            maxAngle = planeTemplate.maxTurnAngle;
        }
        if (activeAbil == Abilities.AbilityType.halfRoundTurn)
        {
            maxLen = planeTemplate.minRange;
            minLen = planeTemplate.minRange;
            maxAngle = 0;
            // Random.Range(0, 2) gives 0 or 1, and 0 is turned into -1, so the spin direction is
            // ±1.
            abilRandonRotateDirection = UnityEngine.Random.Range(0, 2);
            if (abilRandonRotateDirection == 0)
            {
                abilRandonRotateDirection = -1;
            }
        }
        if (activeAbil == Abilities.AbilityType.turnAround)
        {
            maxLen = 0.7f * planeTemplate.maxRange;
            minLen = 0.7f * planeTemplate.maxRange;
            maxAngle = planeTemplate.maxTurnAngle;
            lowSmooth = planeTemplate.lowerSmooth360;
            upSmooth = planeTemplate.upperSmooth360;
            abilRandonRotateDirection = UnityEngine.Random.Range(0, 2);
            if (abilRandonRotateDirection == 0)
            {
                abilRandonRotateDirection = -1;
            }
        }
        if (activeAbil == Abilities.AbilityType.mirage)
        {
            maxLen = Mathf.Lerp(planeTemplate.minRange, planeTemplate.maxRange, 0.5f);
			lowSmooth = planeTemplate.lowerSmooth;
			upSmooth = planeTemplate.upperSmooth;
            minLen = maxLen;
            maxAngle = planeTemplate.maxTurnAngle;
        }
        if (activeAbil == Abilities.AbilityType.doubleThrottle)
        {
            maxLen = 2 * planeTemplate.maxRange;
            minLen = 2 * planeTemplate.minRange;
            lowSmooth = planeTemplate.lowerSmoothDT;
            upSmooth = planeTemplate.upperSmoothDT;
            maxAngle = planeTemplate.maxTurnAngle;
        }
    }

    /// <summary>
    /// Only selects: sets activeAbil, applies its limits and records the template index, while
    /// onStepStart spends the charge later. Fails during an active defect, when no entry matches,
    /// or when the first matching entry has no charges left.
    /// </summary>
    private bool TryToUseAbil(Abilities.AbilityType type)
    {
        if (inDefect)
        {
            selectedAbility = 0;
            return false;
        }

        int i4 = 0;

        for (i4 = 0; i4 < planeTemplate.abilities.Count; i4++)
        {
            if (planeTemplate.abilities[i4].ID == (int)type)
            {
                if (abils_counts[i4] == 0)
                {
                    return false;
                }
                activeAbil = (Abilities.AbilityType)planeTemplate.abilities[i4].ID;
                AbilitySwithed();
                selectedAbility = i4;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Casts nine rays at quarter steps of obstacleRayAngle across ±obstacleRayAngle (for 70: 70,
    /// 52.5, 35, 17.5, 0 and so on down to -70) and reports whether any hits the obstacle layers.
    /// </summary>
    private bool nearObstacles()
    {
        obstacleRayOrigin.Set(this.transform.position.x, this.transform.position.y, this.transform.position.z);

        f2tmp = obstacleRayAngle;
        f1tmp = obstacleRayAngle / 4;
        while (f2tmp >= -obstacleRayAngle)
        {
            v2tmp1 = Quaternion.Euler(0, 0, -this.transform.eulerAngles.z - f2tmp) * -States.oneVec1 * obstacleRayDist;
            obstacleRayTarget1.Set(v2tmp1.x, v2tmp1.y, 0);
            if (Physics2D.Raycast(obstacleRayOrigin, obstacleRayTarget1, obstacleRayDist, layerMask))
            {
                return true;
            }
            f2tmp -= f1tmp;
        }
        return false;
    }

	public AttackSide SideForSmall;
	public AttackSide SideForMid;
	public AttackSide SideForHigh;
    /// <summary>
    /// Maps the attacker's priority to the side configured for it; any value other than SMALL and
    /// MEDIUM gets SideForHigh.
    /// </summary>
    public AttackSide GetSide(AttackPrio attacker)
    {
        if (attacker == AttackPrio.SMALL)
        {
            return SideForSmall;
        }
        else if (attacker == AttackPrio.MEDIUM)
        {
            return SideForMid;
        }
        else
        {
            return SideForHigh;
        }
    }


    private Vector3 attack_tmp3;
    private Vector2 attack_tmp2;
    private Vector2 between_dist;
    /// <summary>
    /// Возвращает место атаки в зависимости от того, с какой стороны идет атака
    /// </summary>
    /// <param name="side">Сторона, с которой идет атака</param>
    /// <returns>Координата будущей/будущих атак</returns>
    public Vector3 GetAttackPos(AttackSide side, FriendlySpaceship attacker)
    {
        // The bearing from this ship to the attacker is compared with this ship's heading;
        // depending on the band it falls in, the aim point lies along transform.up at the
        // attacker's maxRange (twice that for the side case), turned by a fixed angle, otherwise
        // it is this ship's own position.
        if (side == AttackSide.NONE)
        {
            return this.transform.position;
        }
        // FRONT: beyond ±45° the point is turned -35° or +35°; inside ±45° the attacker aims at
        // the ship itself.
        if (side == AttackSide.FRONT)
        {
            v2tmp1 = new Vector2(attacker.transform.position.x - this.transform.position.x,
            attacker.transform.position.y - this.transform.position.y);
            v2tmp2 = TagsStorage.oneVec;

            f1tmp = (v2tmp2.x * v2tmp1.y - v2tmp2.y * v2tmp1.x);
            f2tmp = Vector2.Angle(v2tmp1, v2tmp2);

            if (f1tmp >= 0.0f)            
            {
                f2tmp = 180.0f - f2tmp + 180.0f;
            }

            between = getAngleDst(this.transform.eulerAngles.z, f2tmp);

            if (between > 45.0f)
            {
                attack_tmp3 = this.transform.up.normalized * attacker.getPlaneTemplate().maxRange;
                attack_tmp2 = new Vector2(attack_tmp3.x, attack_tmp3.y);
                attack_tmp3 = Quaternion.Euler(0, 0, -35.0f) * attack_tmp2 + this.transform.position;
                return attack_tmp3;
            }
            else if (between < -45.0f)
            {
                attack_tmp3 = this.transform.up.normalized * attacker.getPlaneTemplate().maxRange;
                attack_tmp2 = new Vector2(attack_tmp3.x, attack_tmp3.y);
                attack_tmp3 = Quaternion.Euler(0, 0, 35.0f) * attack_tmp2 + this.transform.position;
                return attack_tmp3;
            }
            else
            {
                attack_tmp3 = this.transform.position;
                return attack_tmp3;
            }
        }
        else if (side == AttackSide.REAR)
        {
            // REAR: within 45° on either side the point is turned by -135° or +135°; outside that
            // band the ship's own position is returned.
            v2tmp1 = new Vector2(attacker.transform.position.x - this.transform.position.x,
            attacker.transform.position.y - this.transform.position.y);
            v2tmp2 = TagsStorage.oneVec;

            f1tmp = (v2tmp2.x * v2tmp1.y - v2tmp2.y * v2tmp1.x);
            f2tmp = Vector2.Angle(v2tmp1, v2tmp2);

            if (f1tmp >= 0.0f)            
            {
                f2tmp = 180.0f - f2tmp + 180.0f;
            }

            between = getAngleDst(this.transform.eulerAngles.z, f2tmp);

            if (between < 45.0f && between > 0.0f)
            {
                attack_tmp3 = this.transform.up.normalized * attacker.getPlaneTemplate().maxRange;
                attack_tmp2 = new Vector2(attack_tmp3.x, attack_tmp3.y);
                attack_tmp3 = Quaternion.Euler(0, 0, -135.0f) * attack_tmp2 + this.transform.position;
                return attack_tmp3;
            }
            else if (between > -45.0f && between <= 0.0f)
            {
                attack_tmp3 = this.transform.up.normalized * attacker.getPlaneTemplate().maxRange;
                attack_tmp2 = new Vector2(attack_tmp3.x, attack_tmp3.y);
                attack_tmp3 = Quaternion.Euler(0, 0, 135.0f) * attack_tmp2 + this.transform.position;
                return attack_tmp3;
            }
            else
            {
                attack_tmp3 = this.transform.position;
                return attack_tmp3;
            }
        }
        else
        {
            // Side case: within 20° the point is turned ±160°, beyond 160° it is turned ∓20°, and
            // in between the ship's own position is returned; with a maxRange of 10 the point lies
            // 20 units from the ship.
            v2tmp1 = new Vector2(attacker.transform.position.x - this.transform.position.x,
            attacker.transform.position.y - this.transform.position.y);
            v2tmp2 = TagsStorage.oneVec;

            f1tmp = (v2tmp2.x * v2tmp1.y - v2tmp2.y * v2tmp1.x);
            f2tmp = Vector2.Angle(v2tmp1, v2tmp2);

            if (f1tmp >= 0.0f)            
            {
                f2tmp = 180.0f - f2tmp + 180.0f;
            }

            between = getAngleDst(this.transform.eulerAngles.z, f2tmp);
            Debug.Log(between);
            if (between < 20.0f && between > 0.0f)
            {
                attack_tmp3 = this.transform.up.normalized * (attacker.getPlaneTemplate().maxRange * 2);
                attack_tmp2 = new Vector2(attack_tmp3.x, attack_tmp3.y);
                attack_tmp3 = Quaternion.Euler(0, 0, 160.0f) * attack_tmp2 + this.transform.position;
                return attack_tmp3;
            }
            else if (between > -20.0f && between <= 0.0f)
            {
                attack_tmp3 = this.transform.up.normalized * (attacker.getPlaneTemplate().maxRange * 2);
                attack_tmp2 = new Vector2(attack_tmp3.x, attack_tmp3.y);
                attack_tmp3 = Quaternion.Euler(0, 0, -160.0f) * attack_tmp2 + this.transform.position;
                return attack_tmp3;
            }
            else if (between > 160.0f)
            {
                attack_tmp3 = this.transform.up.normalized * (attacker.getPlaneTemplate().maxRange * 2);
                attack_tmp2 = new Vector2(attack_tmp3.x, attack_tmp3.y);
                attack_tmp3 = Quaternion.Euler(0, 0, -20.0f) * attack_tmp2 + this.transform.position;
                return attack_tmp3;
            }
            else if (between < -160.0f)
            {
                attack_tmp3 = this.transform.up.normalized * (attacker.getPlaneTemplate().maxRange * 2);
                attack_tmp2 = new Vector2(attack_tmp3.x, attack_tmp3.y);
                attack_tmp3 = Quaternion.Euler(0, 0, 20.0f) * attack_tmp2 + this.transform.position;
                return attack_tmp3;
            }
            else
            {
                attack_tmp3 = this.transform.position;
                return attack_tmp3;
            }
        }
    }

    /// <summary>
    /// Same curve rule as the end of CalculatePath, used after the mirage launch; in the mirage
    /// case it reads the template's minRange instead of minLen, and point2 reads point4 before
    /// point4 is refreshed.
    /// </summary>
    private void CalculateMiragePath()
    {
        if (activeAbil == Abilities.AbilityType.mirage)
        {
            point1 = this.transform.position;
            point2 = Quaternion.Euler(0, 0, -this.transform.eulerAngles.z) * new Vector2(0,
                planeTemplate.minRange * Mathf.Abs(getAngleDst(this.transform.eulerAngles.z,
                getAttackIconAngle()) / planeTemplate.maxTurnAngle) * -Vector2.Distance(point1, point4) / maxLen * lowSmooth);
            point2 += point1;

            point4 = attackIcon.transform.position;
            pointz = (point4 - point2) / 2.0f;
            point3 = new Vector2(pointz.y, -pointz.x) * getAngleDst(this.transform.eulerAngles.z, getAttackIconAngle()) /
                planeTemplate.maxTurnAngle * Vector2.Distance(point1, point4) / maxLen * upSmooth;
            point3 = point3 + point2 + pointz;
        }
        else
        {
            point1 = this.transform.position;
            point2 = Quaternion.Euler(0, 0, -this.transform.eulerAngles.z) * new Vector2(0,
                minLen * Mathf.Abs(getAngleDst(this.transform.eulerAngles.z, getAttackIconAngle()) 
                / planeTemplate.maxTurnAngle) * -Vector2.Distance(point1, point4) / maxLen * lowSmooth);
            point2 += point1;
            point4 = attackIcon.transform.position;
            pointz = (point4 - point2) / 2.0f;
            point3 = new Vector2(pointz.y, -pointz.x) * getAngleDst(this.transform.eulerAngles.z, getAttackIconAngle()) /
                planeTemplate.maxTurnAngle * Vector2.Distance(point1, point4) / maxLen * upSmooth;
            point3 = point3 + point2 + pointz;
        }
    }

    /// <summary>
    /// Chooses where the attack icon goes, then derives the curve's control points from it; without
    /// a target the icon stays where it was. Near obstacles the ship steers into the widest free
    /// arc; otherwise a defect can restrict its turns, a nearby friendly missile triggers an
    /// evasive turn, and in the plain case it turns toward the point the target's GetAttackPos
    /// gives. Abilities are rolled along the way through UseAbilities.
    /// </summary>
    private void CalculatePath()
    {
        target = nearbyFriendly;
        if (target != null)
        {
            // Если мы рядом с препятствием
            if (nearObstacles())
            {
                // Используем способность
                UseAbilities(target, true);
                // Берем палку по правой оси от препятствий, по которой можно двигаться
                newAngle = FindObstacles();

                // The free-arc centre is clamped to the turn limit, so 45 with a limit of 30
                // becomes 30.
                if (newAngle > maxAngle)
                {
                    newAngle = maxAngle;
                }
                else if (newAngle < -maxAngle)
                {
                    newAngle = -maxAngle;
                }

                // Turn defects override the arc: DisableTurn goes straight, and the left and right
                // variants pick a random angle within half the limit on one side only, e.g. 0 to
                // 30 for a limit of 60.
                if (inDefect && currentDefect.GetType() == typeof(Defects.DisableTurn))
                {
                    newAngle = 0;
                }
                else if (inDefect && currentDefect.GetType() == typeof(Defects.DisableTurnLeft))
                {
                    newAngle = UnityEngine.Random.Range(0, maxAngle / 2);
                }
                else if (inDefect && currentDefect.GetType() == typeof(Defects.DisableTurnRight))
                {
                    newAngle = UnityEngine.Random.Range(0, -maxAngle / 2);
                }

                // The icon sits at a random distance between minLen and maxLen along local -Y,
                // rotated by newAngle.
                attackIcon.transform.localPosition = Quaternion.Euler(0, 0, newAngle) * new Vector2(0, -UnityEngine.Random.Range(minLen, maxLen));
            }
            else
            {
                // Outside obstacles an active defect decides the turn before any missile check or
                // ability roll.
                if (inDefect)
                {
                    // DisableTurnLeft keeps newAngle positive: a bearing outside the limit or on
                    // the negative side gives +maxAngle, otherwise the bearing difference itself.
                    if (currentDefect.GetType() == typeof(Defects.DisableTurnLeft))
                    {
                        // Bearing from this ship to the target's chosen attack point, measured
                        // from TagsStorage.oneVec in 0..360 with the same cross-product rule as
                        // getAttackIconAngle.
                        v2tmp1 = new Vector2((target.GetAttackPos(
                            target.GetSide(ShipPrioType), this)).x - this.transform.position.x,
                            (target.GetAttackPos(
                            target.GetSide(ShipPrioType), this)).y - this.transform.position.y);
                        v2tmp2 = TagsStorage.oneVec;

                        f1tmp = (v2tmp2.x * v2tmp1.y - v2tmp2.y * v2tmp1.x);
                        f2tmp = Vector2.Angle(v2tmp1, v2tmp2);

                        if (f1tmp >= 0.0f)                        
                        {
                            f2tmp = 180.0f - f2tmp + 180.0f;
                        }

                        // Находим разницу между углами
                        between = getAngleDst(this.transform.eulerAngles.z, f2tmp);

                        if (Mathf.Abs(between) > maxAngle)
                        {
                            newAngle = maxAngle;
                        }
                        else
                        {
                            if (between < 0.0f)
                            {
                                newAngle = maxAngle;
                            }
                            else
                            {
                                newAngle = between;
                            }
                        }

                        attackIcon.transform.localPosition = Quaternion.Euler(0, 0, newAngle) * 
                            new Vector2(0, -UnityEngine.Random.Range(minLen, maxLen));
                    }
                    else if (currentDefect.GetType() == typeof(Defects.DisableTurnRight))
                    {
                        // Mirror of the left case: newAngle stays at or below zero, -maxAngle
                        // outside the limit or on the positive side, otherwise -between.
                        v2tmp1 = new Vector2((target.GetAttackPos(
                            target.GetSide(ShipPrioType), this)).x - this.transform.position.x,
                            (target.GetAttackPos(
                            target.GetSide(ShipPrioType), this)).y - this.transform.position.y);
                        v2tmp2 = TagsStorage.oneVec;

                        f1tmp = (v2tmp2.x * v2tmp1.y - v2tmp2.y * v2tmp1.x);
                        f2tmp = Vector2.Angle(v2tmp1, v2tmp2);

                        if (f1tmp >= 0.0f)                        
                        {
                            f2tmp = 180.0f - f2tmp + 180.0f;
                        }

                        // Находим разницу между углами
                        between = getAngleDst(this.transform.eulerAngles.z, f2tmp);

                        if (Mathf.Abs(between) > maxAngle)
                        {
                            newAngle = -maxAngle;
                        }
                        else
                        {
                            if (between > 0.0f)
                            {
                                newAngle = -maxAngle;
                            }
                            else
                            {
                                newAngle = -between;
                            }
                        }

                        attackIcon.transform.localPosition =
                            Quaternion.Euler(0, 0, newAngle) * new Vector2(0, -UnityEngine.Random.Range(minLen, maxLen));
                    }
                    else if (currentDefect.GetType() == typeof(Defects.DisableTurn))
                    {
                        // уже был добавлен момент дефекта в угол. если надо ограничение по длине дуги,
                        // можно установить здесь
                        attackIcon.transform.localPosition = Quaternion.Euler(0, 0, 0) *
                            new Vector2(0, -UnityEngine.Random.Range(minLen, maxLen));
                    }
                    else if (currentDefect.GetType() == typeof(Defects.EngineCrash))
                    {
                        // EngineCrash uses the normal pursuit turns but a short fixed distance of
                        // 0.7 × minLen, e.g. 7 for a minLen of 10.
                        v2tmp1 = new Vector2((target.GetAttackPos(
                            target.GetSide(ShipPrioType), this)).x - this.transform.position.x,
                            (target.GetAttackPos(
                            target.GetSide(ShipPrioType), this)).y - this.transform.position.y);
                        v2tmp2 = TagsStorage.oneVec;

                        f1tmp = (v2tmp2.x * v2tmp1.y - v2tmp2.y * v2tmp1.x);
                        f2tmp = Vector2.Angle(v2tmp1, v2tmp2);

                        if (f1tmp >= 0.0f)                        
                        {
                            f2tmp = 180.0f - f2tmp + 180.0f;
                        }

                        // Находим разницу между углами
                        between = getAngleDst(this.transform.eulerAngles.z, f2tmp);
                        between_dist = target.transform.position - this.transform.position;
                        // Pursuit rule: outside the turn limit the ship turns fully with the sign
                        // opposite to between; a side-gun ship close to the target instead flies
                        // straight when the target is 80° to 100° off, turns fully opposite to
                        // between beyond 100°, and fully with between's sign below 80°.
                        if (Mathf.Abs(between) > maxAngle)
                        {
                            if (sideForced)
                            {
                                if (between_dist.sqrMagnitude < (DistanceForPursuit * DistanceForPursuit))
                                {
                                    if (Mathf.Abs(between) >= 80 && Mathf.Abs(between) <= 100)
                                    {
                                        newAngle = 0;
                                    }
                                    else if (Mathf.Abs(between) > 100)
                                    {
                                        if (between > 0)
                                        {
                                            newAngle = -maxAngle;
                                        }
                                        else
                                        {
                                            newAngle = maxAngle;
                                        }
                                    }
                                    else
                                    {
                                        if (between > 0)
                                        {
                                            newAngle = maxAngle;
                                        }
                                        else
                                        {
                                            newAngle = -maxAngle;
                                        }
                                    }
                                }
                                else
                                {
                                    if (between > 0.0f)
                                    {
                                        newAngle = -maxAngle;
                                    }
                                    else
                                    {
                                        newAngle = maxAngle;
                                    }
                                }
                            }
                            else
                            {
                                if (between > 0.0f)
                                {
                                    newAngle = -maxAngle;
                                }
                                else
                                {
                                    newAngle = maxAngle;
                                }
                            }
                        }
                        else
                        {
                            // Inside the limit the plain case uses -between; a close side-gun ship
                            // turns the other way by what is left of the limit, so with a 60°
                            // limit and between 20 it picks 40 instead of -20.
                            if (sideForced)
                            {
                                if (between_dist.sqrMagnitude < (DistanceForPursuit * DistanceForPursuit))
                                {
                                    if (between < 0)
                                    {
                                        newAngle = -(maxAngle - (Mathf.Abs(between)));
                                    }
                                    else
                                    {
                                        newAngle = maxAngle - (Mathf.Abs(between));
                                    }
                                }
                                else
                                {
                                    newAngle = -between;
                                }
                            }
                            else
                            {
                                newAngle = -between;
                            }
                        }

                        attackIcon.transform.localPosition =
                            Quaternion.Euler(0, 0, newAngle) * new Vector2(0, -minLen * 0.7f);
                    }
                    else
                    {
                        // Any other defect uses the same pursuit rule with the normal random
                        // distance.
                        v2tmp1 = new Vector2((target.GetAttackPos(
                            target.GetSide(ShipPrioType), this)).x - this.transform.position.x,
                            (target.GetAttackPos(
                            target.GetSide(ShipPrioType), this)).y - this.transform.position.y);
                        v2tmp2 = TagsStorage.oneVec;

                        f1tmp = (v2tmp2.x * v2tmp1.y - v2tmp2.y * v2tmp1.x);
                        f2tmp = Vector2.Angle(v2tmp1, v2tmp2);

                        if (f1tmp >= 0.0f)                        
                        {
                            f2tmp = 180.0f - f2tmp + 180.0f;
                        }

                        // Находим разницу между углами
                        between = getAngleDst(this.transform.eulerAngles.z, f2tmp);

                        between_dist = target.transform.position - this.transform.position;
                        if (Mathf.Abs(between) > maxAngle)
                        {
                            if (sideForced)
                            {
                                if (between_dist.sqrMagnitude < (DistanceForPursuit * DistanceForPursuit))
                                {
                                    if (Mathf.Abs(between) >= 80 && Mathf.Abs(between) <= 100)
                                    {
                                        newAngle = 0;
                                    }
                                    else if (Mathf.Abs(between) > 100)
                                    {
                                        if (between > 0)
                                        {
                                            newAngle = -maxAngle;
                                        }
                                        else
                                        {
                                            newAngle = maxAngle;
                                        }
                                    }
                                    else
                                    {
                                        if (between > 0)
                                        {
                                            newAngle = maxAngle;
                                        }
                                        else
                                        {
                                            newAngle = -maxAngle;
                                        }
                                    }
                                }
                                else
                                {
                                    if (between > 0.0f)
                                    {
                                        newAngle = -maxAngle;
                                    }
                                    else
                                    {
                                        newAngle = maxAngle;
                                    }
                                }
                            }
                            else
                            {
                                if (between > 0.0f)
                                {
                                    newAngle = -maxAngle;
                                }
                                else
                                {
                                    newAngle = maxAngle;
                                }
                            }
                        }
                        else
                        {
                            if (sideForced)
                            {
                                if (between_dist.sqrMagnitude < (DistanceForPursuit * DistanceForPursuit))
                                {
                                    if (between < 0)
                                    {
                                        newAngle = -(maxAngle - (Mathf.Abs(between)));
                                    }
                                    else
                                    {
                                        newAngle = maxAngle - (Mathf.Abs(between));
                                    }
                                }
                                else
                                {
                                    newAngle = -between;
                                }
                            }
                            else
                            {
                                newAngle = -between;
                            }
                        }

                        attackIcon.transform.localPosition =
                            Quaternion.Euler(0, 0, newAngle) * new Vector2(0, -UnityEngine.Random.Range(minLen, maxLen));
                    }
                }
                else
                {                    
                    // Outside defects and obstacles, a friendly rocket or thorpede within 30 units
                    // takes priority over pursuit.
                    nearMissle = MisslePoolManager.getInstance().getNearbyFriendlyRocketOrThorpede(gameObject, 30.0f);
                    if (nearMissle == null)
                    {
                        // Abilities are rolled before the icon is placed, since a half-round turn
                        // replaces the pursuit with a short straight move of minLen.
                        UseAbilities(target, false);
                        if (activeAbil == Abilities.AbilityType.halfRoundTurn)
                        {
                            attackIcon.transform.localPosition = new Vector2(0, -minLen);
                        }
                        else
                        {
                            v2tmp1 = new Vector2((target.GetAttackPos(
                                target.GetSide(ShipPrioType), this)).x - this.transform.position.x,
                                (target.GetAttackPos(
                                target.GetSide(ShipPrioType), this)).y - this.transform.position.y);
                            v2tmp2 = TagsStorage.oneVec;

                            f1tmp = (v2tmp2.x * v2tmp1.y - v2tmp2.y * v2tmp1.x);
                            f2tmp = Vector2.Angle(v2tmp1, v2tmp2);

                            if (f1tmp >= 0.0f)                            
                            {
                                f2tmp = 180.0f - f2tmp + 180.0f;
                            }

                            // Находим разницу между углами
                            between = getAngleDst(this.transform.eulerAngles.z, f2tmp);

                            between_dist = target.transform.position - this.transform.position;
                            if (Mathf.Abs(between) > maxAngle)
                            {
                                if (sideForced)
                                {
                                    if (between_dist.sqrMagnitude < (DistanceForPursuit * DistanceForPursuit))
                                    {
                                        if (Mathf.Abs(between) >= 80 && Mathf.Abs(between) <= 100)
                                        {
                                            newAngle = 0;
                                        }
                                        else if (Mathf.Abs(between) > 100)
                                        {
                                            if (between > 0)
                                            {
                                                newAngle = -maxAngle;
                                            }
                                            else
                                            {
                                                newAngle = maxAngle;
                                            }
                                        }
                                        else
                                        {
                                            if (between > 0)
                                            {
                                                newAngle = maxAngle;
                                            }
                                            else
                                            {
                                                newAngle = -maxAngle;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (between > 0.0f)
                                        {
                                            newAngle = -maxAngle;
                                        }
                                        else
                                        {
                                            newAngle = maxAngle;
                                        }
                                    }
                                }
                                else
                                {
                                    if (between > 0.0f)
                                    {                                        

                                        newAngle = -maxAngle;
                                    }
                                    else
                                    {                                        
                                        newAngle = maxAngle;
                                    }
                                }
                            }
                            else
                            {
                                if (sideForced)
                                {
                                    if (between_dist.sqrMagnitude < (DistanceForPursuit * DistanceForPursuit))
                                    {
                                        if (between < 0)
                                        {                                            
                                            newAngle = -(maxAngle - (Mathf.Abs(between)));
                                        }
                                        else
                                        {                                     
                                            newAngle = maxAngle - (Mathf.Abs(between));
                                        }
                                    }
                                    else
                                    {
                                        newAngle = -between;
                                    }
                                }
                                else
                                {
                                    newAngle = -between;
                                }
                            }

                            attackIcon.transform.localPosition =
                                Quaternion.Euler(0, 0, newAngle) * new Vector2(0, -UnityEngine.Random.Range(minLen, maxLen));
                        }
                    }
                    else
                    {
                        // Evasion by the missile's bearing: within ±5° a random full turn; 5° to
                        // 110° on one side a full turn with between's sign; 110° to 145° a full
                        // turn with the opposite sign; beyond ±145° the missile is ignored and the
                        // normal pursuit with abilities runs.
                        v2tmp1 = new Vector2(nearMissle.transform.position.x - this.transform.position.x,
                                nearMissle.transform.position.y - this.transform.position.y);
                        v2tmp2 = TagsStorage.oneVec;

                        f1tmp = (v2tmp2.x * v2tmp1.y - v2tmp2.y * v2tmp1.x);
                        f2tmp = Vector2.Angle(v2tmp1, v2tmp2);

                        if (f1tmp >= 0.0f)                        
                        {
                            f2tmp = 180.0f - f2tmp + 180.0f;
                        }

                        // Находим разницу между углами
                        between = getAngleDst(this.transform.eulerAngles.z, f2tmp);

                        if (Mathf.Abs(between) <= 5)
                        {
                            if (UnityEngine.Random.Range(0, 2) == 1)
                            {
                                newAngle = maxAngle;
                            }
                            else
                            {
                                newAngle = -maxAngle;
                            }
                            // Evasive moves use the upper quarter of the distance range, 17.5 to
                            // 20 for ranges of 10 and 20.
                            attackIcon.transform.localPosition =
                                Quaternion.Euler(0, 0, newAngle) * new Vector2(0, -UnityEngine.Random.Range(Mathf.Lerp(minLen, maxLen, 0.75f), maxLen));
                        }
                        else if (between > 5 && between <= 110)
                        {
                            newAngle = maxAngle;

                            attackIcon.transform.localPosition =
                                Quaternion.Euler(0, 0, newAngle) * new Vector2(0, -UnityEngine.Random.Range(Mathf.Lerp(minLen, maxLen, 0.75f), maxLen));
                        }
                        else if (between < -5 && between >= -110)
                        {
                            newAngle = -maxAngle;

                            attackIcon.transform.localPosition =
                                Quaternion.Euler(0, 0, newAngle) * new Vector2(0, -UnityEngine.Random.Range(Mathf.Lerp(minLen, maxLen, 0.75f), maxLen));
                        }
                        else if (between > 110 && between <= 145)
                        {
                            newAngle = -maxAngle;
                            attackIcon.transform.localPosition =
                                Quaternion.Euler(0, 0, newAngle) * new Vector2(0, -UnityEngine.Random.Range(Mathf.Lerp(minLen, maxLen, 0.75f), maxLen));
                        }
                        else if (between < -110 && between >= -145)
                        {
                            newAngle = maxAngle;
                            attackIcon.transform.localPosition =
                                Quaternion.Euler(0, 0, newAngle) * new Vector2(0, -UnityEngine.Random.Range(Mathf.Lerp(minLen, maxLen, 0.75f), maxLen));
                        }
                        else
                        {
                            UseAbilities(target, false);
                            if (activeAbil == Abilities.AbilityType.halfRoundTurn)
                            {
                                attackIcon.transform.localPosition = new Vector2(0, -minLen);
                            }
                            else
                            {
                                v2tmp1 = new Vector2((target.GetAttackPos(
                                    target.GetSide(ShipPrioType), this)).x - this.transform.position.x,
                                    (target.GetAttackPos(
                                    target.GetSide(ShipPrioType), this)).y - this.transform.position.y);
                                v2tmp2 = TagsStorage.oneVec;

                                f1tmp = (v2tmp2.x * v2tmp1.y - v2tmp2.y * v2tmp1.x);
                                f2tmp = Vector2.Angle(v2tmp1, v2tmp2);

                                if (f1tmp >= 0.0f)                                
                                {
                                    f2tmp = 180.0f - f2tmp + 180.0f;
                                }

                                // Находим разницу между углами
                                between = getAngleDst(this.transform.eulerAngles.z, f2tmp);

                                between_dist = target.transform.position - this.transform.position;
                                if (Mathf.Abs(between) > maxAngle)
                                {
                                    if (sideForced)
                                    {
                                        if (between_dist.sqrMagnitude < (DistanceForPursuit * DistanceForPursuit))
                                        {
                                            if (Mathf.Abs(between) >= 80 && Mathf.Abs(between) <= 100)
                                            {
                                                newAngle = 0;
                                            }
                                            else if (Mathf.Abs(between) > 100)
                                            {
                                                if (between > 0)
                                                {
                                                    newAngle = -maxAngle;
                                                }
                                                else
                                                {
                                                    newAngle = maxAngle;
                                                }
                                            }
                                            else
                                            {
                                                if (between > 0)
                                                {
                                                    newAngle = maxAngle;
                                                }
                                                else
                                                {
                                                    newAngle = -maxAngle;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (between > 0.0f)
                                            {
                                                newAngle = -maxAngle;
                                            }
                                            else
                                            {
                                                newAngle = maxAngle;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (between > 0.0f)
                                        {
                                            newAngle = -maxAngle;
                                        }
                                        else
                                        {
                                            newAngle = maxAngle;
                                        }
                                    }
                                }
                                else
                                {
                                    if (sideForced)
                                    {
                                        if (between_dist.sqrMagnitude < (DistanceForPursuit * DistanceForPursuit))
                                        {
                                            if (between < 0)
                                            {
                                                newAngle = -(maxAngle - (Mathf.Abs(between)));
                                            }
                                            else
                                            {
                                                newAngle = maxAngle - (Mathf.Abs(between));
                                            }
                                        }
                                        else
                                        {
                                            newAngle = -between;
                                        }
                                    }
                                    else
                                    {
                                        newAngle = -between;
                                    }
                                }

                                attackIcon.transform.localPosition =
                                    Quaternion.Euler(0, 0, newAngle) * new Vector2(0, -UnityEngine.Random.Range(minLen, maxLen));
                            }
                        }
                    }
                }
            }
        }

        // point2 lies along the heading at minLen × |turn| / maxTurnAngle × distance / maxLen ×
        // lowSmooth, with the distance taken to the previous point4; point3 is the midpoint of
        // point2 and point4 pushed sideways by half their gap times the signed turn fraction,
        // distance ratio and upSmooth. With minLen 10, a 30° turn of 60, distance 20, maxLen 20
        // and lowSmooth 1, point2 lies 5 units out; with no turn the curve is a straight line.
        point1 = this.transform.position;
        point2 = Quaternion.Euler(0, 0, -this.transform.eulerAngles.z) * new Vector2(0, minLen * Mathf.Abs(getAngleDst(this.transform.eulerAngles.z, getAttackIconAngle()) / planeTemplate.maxTurnAngle) * 
            -Vector2.Distance(point1, point4) / maxLen * lowSmooth);
        point2 += point1;
        point4 = attackIcon.transform.position;
        pointz = (point4 - point2) / 2.0f;
        point3 = new Vector2(pointz.y, -pointz.x) * getAngleDst(this.transform.eulerAngles.z, getAttackIconAngle()) / planeTemplate.maxTurnAngle
            * Vector2.Distance(point1, point4) / maxLen * upSmooth;
        point3 = point3 + point2 + pointz;

        if (DEBUG_TRACE_TRAJECTORY)
        {
            // Debug: samples the cubic Bézier formula into the LineRenderer.
            i = 0;
            for (float t = 0; t <= 1; t += step)
            {
                x = Mathf.Pow(1 - t, 3) * point1.x + 3 * (1 - t) * (1 - t) * t * point2.x + 3 * (1 - t) * t * t * point3.x +
                t * t * t * point4.x;
                y = Mathf.Pow(1 - t, 3) * point1.y + 3 * (1 - t) * (1 - t) * t * point2.y + 3 * (1 - t) * t * t * point3.y +
                t * t * t * point4.y;
                lineRenderer.SetPosition(i, new Vector2(x, y));
                i += 1;
            }
        }

    }

    public Collider2D getMainCollider()
    {
        return bodyCollider;
    }

    /// <summary>
    /// Signed smallest difference between two angles in degrees, in -180..180: the size comes from
    /// fr - to folded past 180, the sign from the cross product of the two rotated unit vectors. fr
    /// 10, to 40 gives -30; fr 350, to 10 gives -20; fr 40, to 10 gives 30.
    /// </summary>
    private float getAngleDst(float fr, float to)
    {
        v2tmp1 = Quaternion.Euler(0, 0, fr) * TagsStorage.oneVec;
        v2tmp2 = Quaternion.Euler(0, 0, to) * TagsStorage.oneVec;

        f1tmp = (v2tmp1.x * v2tmp2.y - v2tmp1.y * v2tmp2.x);
        f2tmp = fr - to;
        if (Mathf.Abs(f2tmp) > 180.0f)
        {
            f2tmp = 360.0f - Mathf.Abs(f2tmp);
        }

        if (f1tmp > 0.0f)        
        {
            return -Mathf.Abs(f2tmp);
        }
        else
        {        
            return Mathf.Abs(f2tmp);
        }
    }

    /// <summary>
    /// Returns only an active defect; one that is stored but not yet active gives null.
    /// </summary>
    public Defects.Defect getDefect()
    {
        if (inDefect)
        {
            return currentDefect;
        }

        return null;
    }

    /// <summary>
    /// Rolls the mesh about its local Y between ±maxRollAngle and back to 0, then idles for a
    /// random interval. rolls counts turning points: from 0 it swings to one limit, then to the
    /// other, then back past 0, stopping at the third; the direction flips each time, so the next
    /// roll starts toward the opposite side.
    /// </summary>
    public void onRollAnimate()
    {
        if (rollAnimate && shipMeshTransform != null)
        {
            if (rollDirection == 1)
            {
                currentRollValue += RollSettings.rollSpeed * Time.deltaTime;
                rollRotation.Set(0f, currentRollValue, 0f);
                shipMeshTransform.localEulerAngles = rollRotation;

                if (rolls == 2)
                {
                    if (currentRollValue >= 0.0f)
                    {
                        rollDirection *= -1;
                        rolls++;
                        if (rolls == 3)
                        {
                            rollAnimate = false;
                            deltaRoll = UnityEngine.Random.Range(RollSettings.minIntervalBound, RollSettings.maxIntervalBound);
                            rolls = 0;
                        }
                    }
                }
                else
                {
                    if (currentRollValue >= RollSettings.maxRollAngle)
                    {
                        rollDirection *= -1;
                        rolls++;
                        if (rolls == 3)
                        {
                            rollAnimate = false;
                            deltaRoll = UnityEngine.Random.Range(RollSettings.minIntervalBound, RollSettings.maxIntervalBound);
                            rolls = 0;
                        }
                    }
                }
            }
            else if (rollDirection == -1)
            {
                currentRollValue -= RollSettings.rollSpeed * Time.deltaTime;
                rollRotation.Set(0f, currentRollValue, 0f);
                shipMeshTransform.localEulerAngles = rollRotation;

                if (rolls == 2)
                {
                    if (currentRollValue <= 0.0f)
                    {
                        rollDirection *= -1;
                        rolls++;
                        if (rolls == 3)
                        {
                            rollAnimate = false;
                            deltaRoll = UnityEngine.Random.Range(RollSettings.minIntervalBound, RollSettings.maxIntervalBound);
                            rolls = 0;
                        }
                    }
                }
                else
                {
                    if (currentRollValue <= -RollSettings.maxRollAngle)
                    {
                        rollDirection *= -1;
                        rolls++;
                        if (rolls == 3)
                        {
                            rollAnimate = false;
                            deltaRoll = UnityEngine.Random.Range(RollSettings.minIntervalBound, RollSettings.maxIntervalBound);
                            rolls = 0;
                        }
                    }
                }
            }
        }
        else
        {
            // While idle the countdown runs; when it ends rolling starts, and deltaRoll is
            // refilled only when the roll finishes.
            deltaRoll -= Time.deltaTime;
            if (deltaRoll <= 0.0f)
            {
                rollAnimate = true;
            }
        }
    }

    /// <summary>
    /// Снимает радиус, наносит урон телу, отключает кольца выделения.
    /// Если урон равен 0, то потом об этом нужно знать.
    /// </summary>
    /// <param name="damage">Наносимый урон (не меньше 0)</param>
    public void Attacked(int damage, GameObject attacker, KillType attackType)
    {
        Attacked(damage, attacker, attackType, null);
    }

    /// <summary>
    /// Under a shield neither damage nor defects apply, but the death check below still runs on the
    /// unchanged HP. A defect is taken only if none is stored or active; a Fire defect records the
    /// owner of the attacking bullet, so the attacker must carry a BulletContainer. Between steps
    /// the defect becomes active at once.
    /// </summary>
    public void Attacked(int damage, GameObject attacker, KillType attackType, Defects.Defect defect)
    {
        if (activeAbil != Abilities.AbilityType.shield && havingShield == false)
        {
            if (defect != null)
            {
                if (!earnedDefect && !inDefect)
                {
                    earnedDefect = true;
                    currentDefect = defect;
                    if (currentDefect.GetType() == typeof(Defects.Fire))
                    {
                        whoFired = attacker.GetComponent<BulletContainer>().owner;
                    }
                    dmg_panel_script.show(damage, true);
                    if (!States.WorldRunning)
                    {
                        earnedDefect = false;
                        inDefect = true;
                    }
                }
                else
                {
                    dmg_panel_script.show(damage, false);
                }
            }
            else
            {
                dmg_panel_script.show(damage, false);
            }

            // 1. Нанести урон
            hp -= damage;

            //  Системы сгорают по планкам
            for (i = 0; i < fireObjects.Length; i++)
            {
                // HP as a percentage of maximum decides which fires light: 90 of 200 HP is 45%, so
                // thresholds of 75 and 50 light their fires and 25 does not; fires already lit
                // stay on.
                if (((float)hp / (float)(planeTemplate.hp) * 100) <= firePlancs[i] && fireStates[i] == false)
                {
                    fireObjects[i].SetActive(true);
                    fireStates[i] = true;
                }
            }
        }
        else
        {
            ButtonSounder.PlayShieldImpactSound();
        }


        // Kill credit follows the attack type: the bullet's owner for guns, the attacker itself
        // for fire, and the missile's owner, when set, for thorpedes, rockets, mines and gas; a
        // ship killed by its own missile calls Suicide. Destroyed runs in every case.
        if (hp <= 0)
        {
            if (attacker != null)
            {
                if (attackType == KillType.BY_HIMSELF)
                {
                    if (attacker.GetComponent<MissleBehaviour>() != null && attacker.GetComponent<MissleBehaviour>().owner == this.gameObject)
                    {
                        Suicide();
                    }
                }
                else if (attackType == KillType.BY_GUN)
                {
                    attacker.GetComponent<BulletContainer>().owner.GetComponent<FriendlySpaceship>().incrementKill(planeTemplateId, attackType);
                }
                else if (attackType == KillType.BY_FIRE)
                {
                    attacker.GetComponent<FriendlySpaceship>().incrementKill(planeTemplateId, attackType);
                }
                else if (attackType == KillType.BY_THORPEDE || attackType == KillType.BY_ROCKET || attackType == KillType.BY_MINE || attackType == KillType.BY_GAS)
                {
                    if (attacker.GetComponent<MissleBehaviour>().owner != null)
                    {
                        attacker.GetComponent<MissleBehaviour>().owner.GetComponent<FriendlySpaceship>().incrementKill(planeTemplateId, attackType);
                    }
                }
            }
            Destroyed();
        }
    }

    /// <summary>
    /// Only unlocks an achievement.
    /// </summary>
    private void Suicide()
    {
        GoogleServicesHelper.AchieveComplete(GoogleAchieves.BAD_DAY);
    }

    /// <summary>
    /// Coroutine helpers that run a callback after a delay; they run on this component, so a
    /// callback still pending when the GameObject is deactivated does not run.
    /// </summary>
    private IEnumerator WaitForSec(float secs, int ga, System.Action<int> finishFunc)
    {
        yield return new WaitForSeconds(secs);
        finishFunc(ga);
    }

    private void doLater(float secs, int ga, System.Action<int> func)
    {
        StartCoroutine(WaitForSec(secs, ga, func));
    }

    private IEnumerator WaitForSec(float secs, System.Action finishFunc)
    {
        yield return new WaitForSeconds(secs);
        finishFunc();
    }

    private void doLater(float secs, System.Action func)
    {
        StartCoroutine(WaitForSec(secs, func));
    }

    private void ActivateExplosion(int index)
    {
        explosionParticles[index].SetActive(true);
    }

    /// <summary>
    /// Destruction that did not come from an asteroid.
    /// </summary>
    public void Destroyed()
    {
        Destroyed(false);
    }

    /// <summary>
    /// Grants expedition rewards unless an asteroid did it, and an asteroid kill of the last enemy
    /// unlocks an achievement instead. It disables the collider and marks the ship exploded so STEP
    /// stops, schedules the explosions, the hiding of the body and the deactivation, and at once
    /// removes the arrow, tap area, selection and GameStorage entry.
    /// </summary>
    public void Destroyed(bool byAsteroid)
    {
        if (byAsteroid && GameStorage.getInstance().isLastEnemy())
        {
            GoogleServicesHelper.AchieveComplete(GoogleAchieves.WASNT_ME);
        }

        if (States.battleMode == BattleMode.EXPEDITION_MODE && !byAsteroid)
        {
            ExpeditionBattleStatistics.ExpEarned += ExpeditionExp;
            ExpeditionBattleStatistics.CreditsEarnedDestroy += ExpeditionCost;
        }

        if (shield != null)
        {
            shield.SetActive(false);
        }

        if (ENABLE_PICTOGRAM)
        {
            PICTOGRAM.SetActive(false);            
        }

        bodyCollider.enabled = false;

        exploded = true;

        for (i = 0; i < fireObjects.Length; i++)
        {
            fireObjects[i].SetActive(false);
        }

        // 1. Запустить взрыв
        for (i = 0; i < explosionParticles.Length; i++)
        {
            doLater(explosionDelays[i], i, ActivateExplosion);
        }

        // 2. Убрать тело
        doLater(destroyBodyDelay, () =>
        {
            bodyMeshRenderer.enabled = false;
        });


        doLater(destroyAllDelay, () =>
        {
            gameObject.SetActive(false);
        });

        if (ENABLE_PICTOGRAM)
        {
            PICTOGRAM.SetActive(false);
        }

        shipMesh.GetComponent<MeshBehaviour>().arrow.SetActive(false);
        tapArea.SetActive(false);

        onDeselected();

        GameStorage.getInstance().removeFromList(this);
    }

    /// <summary>
    /// Alive only with positive HP and before Destroyed has run; Destroyed can also be called
    /// directly, as for asteroids, while HP is still positive.
    /// </summary>
    public bool isAlive()
    {
        return (hp > 0 && !exploded);
    }

    public bool TUTORIAL_FIGHTER_HP;
    /// <summary>
    /// Loads HP and the movement limits from the template; the tutorial flag fixes HP at 35
    /// instead.
    /// </summary>
    private void fillConstraints()
    {
        maxLen = planeTemplate.maxRange;
        minLen = planeTemplate.minRange;
        maxAngle = planeTemplate.maxTurnAngle;

        if (TUTORIAL_FIGHTER_HP)
        {
            hp = 35;
        }
        else
        {
            hp = planeTemplate.hp;
        }
        lowSmooth = planeTemplate.lowerSmooth;
        upSmooth = planeTemplate.upperSmooth;
    }

    public bool DEBUG_TEST_GUN_MESH;
    /// <summary>
    /// Debug helper that places a test mesh at each gun.
    /// </summary>
    private void initTestGunsMeshes()
    {
        GameObject gunTest;
        foreach (Templates.GunOnShuttle gos in planeTemplate.guns)
        {
            gunTest = Instantiate(Templates.getInstance().DEBUG_TEST_MESH,
                        this.transform.position,
                        Quaternion.Euler(0, gos.turnAngle, 0));

            gunTest.transform.SetParent(this.transform);
            gunTest.transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.y + gos.turnAngle, 0);
            gunTest.transform.localPosition -= new Vector3(gos.pos.x, gos.pos.y, 0);
        }
    }

    /// <summary>
    /// Requests bullet pool objects for each gun's bullet type: 25 for small and corvette bullets,
    /// 20 for mid and large, 15 for battlecruiser; the request is made once per gun, so two guns of
    /// one type request twice.
    /// </summary>
    private void initBullets()
    {
        foreach (Templates.GunOnShuttle gos in planeTemplate.guns)
        {
            if (gos.gunTempl.gunType == BulletType.GUN_SMALL_BULLET)
                BulletPoolManager.getInstance().createPoolObjs(BulletType.GUN_SMALL_BULLET, 25);
            else if (gos.gunTempl.gunType == BulletType.GUN_SMALL_BULLET2)
                BulletPoolManager.getInstance().createPoolObjs(BulletType.GUN_SMALL_BULLET2, 25);

            if (gos.gunTempl.gunType == BulletType.GUN_SMALL_BULLET3)
                BulletPoolManager.getInstance().createPoolObjs(BulletType.GUN_SMALL_BULLET3, 25);
            else
                if (gos.gunTempl.gunType == BulletType.GUN_MID_BULLET)
                BulletPoolManager.getInstance().createPoolObjs(BulletType.GUN_MID_BULLET, 20);
            else if (gos.gunTempl.gunType == BulletType.GUN_MID_BULLET2)
                BulletPoolManager.getInstance().createPoolObjs(BulletType.GUN_MID_BULLET2, 20);

            else if (gos.gunTempl.gunType == BulletType.GUN_LARGE_BULLET)
                BulletPoolManager.getInstance().createPoolObjs(BulletType.GUN_LARGE_BULLET, 20);
            else if (gos.gunTempl.gunType == BulletType.GUN_LARGE_BULLET2)
                BulletPoolManager.getInstance().createPoolObjs(BulletType.GUN_LARGE_BULLET2, 20);

            else if (gos.gunTempl.gunType == BulletType.GUN_CORVETTE_BULLET)
                BulletPoolManager.getInstance().createPoolObjs(BulletType.GUN_CORVETTE_BULLET, 25);
            else if (gos.gunTempl.gunType == BulletType.GUN_BATTLECRUISER_BULLET)
                BulletPoolManager.getInstance().createPoolObjs(BulletType.GUN_BATTLECRUISER_BULLET, 15);
        }
    }

    /// <summary>
    /// Ease-out curve: 0 at 0, 0.75 at 0.5 and 1 at 1.
    /// </summary>
    private float fq(float xcoord)
    {
        return 1 - Mathf.Pow(xcoord - 1, 2);
    }

    /// <summary>
    /// Ease-in curve: 0 at 0, 0.25 at 0.5 and 1 at 1.
    /// </summary>
    private float fqq(float xcoord)
    {
        return Mathf.Pow(xcoord, 2);
    }

    private float prewarpT;

    /// <summary>
    /// Called each frame during the entry and returns true while still busy. It waits out
    /// prewarpDelay, then advances prewarpT by deltaTime × prewarpCoeff, eases it with the chosen
    /// function and places the ship on the line from prewarpStartPos to targetPrewarpPos. A frame
    /// that pushes prewarpT past 1 uses that value once; the next call clamps it and returns false
    /// without moving the ship.
    /// </summary>
    public bool doPrewarp()
    {
        if (prewarpDelay > 0)
        {
            prewarpDelay = prewarpDelay - Time.deltaTime;
            return true;
        }

        if (prewarpT >= 1.0f)
        {
            prewarpT = 1.0f;            
            return false;
        }

        prewarpT = prewarpT + Time.deltaTime * prewarpCoeff;

        if (prewarpParticle != null)
        {
            if (prewarpT >= prewarpEnableValue && prewarpParticleActived == false)
            {
                prewarpParticleActived = true;
                prewarpParticle.SetActive(true);
            }
        }

        // If prewarpFunc matches none of the three, the previous acceleration value is kept.
        if (prewarpFunc == MathFunctions.COS)
        {
            prewarpAcceleration = fq(prewarpT);
        }
        else if (prewarpFunc == MathFunctions.CUBE_UP)
        {
            prewarpAcceleration = fqq(prewarpT);
        }
        else if (prewarpFunc == MathFunctions.LINEAR)
        {
            prewarpAcceleration = prewarpT;
        }

        x = ((1 - prewarpAcceleration) * prewarpStartPos.x +
                prewarpAcceleration * targetPrewarpPos.x);
        y = ((1 - prewarpAcceleration) * prewarpStartPos.y +
                prewarpAcceleration * targetPrewarpPos.y);

        transform.position = new Vector2(x, y);
        return true;
    }

    private float vis_area;

    public float VisionRadius
    {
        get
        {
            return vis_area;
        }
    }

    private Vector2 targetPrewarpPos;
    private Vector2 prewarpStartPos;
    private LineRenderer lineRenderer;
    private bool prewarpParticleActived;

    public MathFunctions prewarpFunc;

    public bool enablePrewarp;

    private float prewarpAcceleration;

    /// <summary>
    /// Runs once the entry glide ends: refreshes visibility, with a ship that has no friendly
    /// nearby counted as visible, plans the first path and sets the pictogram.
    /// </summary>
    public void prewarpFinished()
    {
        nearbyFriendly = GameStorage.getInstance().getNearbyFriendly(this, ref visibleCommon, ref visibleInNebulaClouds);

        if (nearbyFriendly == null)
        {
            visibleInNebulaClouds = true;
            visibleCommon = true;
        }

        bodyMeshRenderer.enabled = VisibleForGuns;
        for (trailI = 0; trailI < trails.Length; trailI++)
        {
            trails[trailI].SetActive(VisibleForGuns);
        }        

        UpdateCalc();

        if (disableAtFinish && prewarpParticle != null)
        {
            prewarpParticle.SetActive(false);
        }

        if (ENABLE_PICTOGRAM)
        {
            if (States.currentZoom >= PICTOGRAM_ZOOM_ENABLE && ArrowVisible && VisibleForGuns)
            {
                PICTOGRAM.SetActive(true);
                if (PICTOGRAM_ZOOM)
                {
                    tmpVec.x = (States.currentZoom) / 20.0f * PICTOGRAM_SIZE_COEFF;
                    tmpVec.y = (States.currentZoom) / 20.0f * PICTOGRAM_SIZE_COEFF;
                    tmpVec.z = 1.0f;

                    PICTOGRAM.transform.localScale = tmpVec;
                }
            }
            else
            {                
                PICTOGRAM.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Copies the charges first, since haveAbil reads them; then requests missile pool objects for
    /// each owned ability and builds the ECM pulses and the two hidden mirage decoys.
    /// </summary>
    private void initAbils()
    {
        abils_counts = new int[planeTemplate.abilities.Count];
        for (int i = 0; i < planeTemplate.abilities.Count; i++)
        {
            abils_counts[i] = planeTemplate.abilities[i].Count;
        }

        if (haveAbil(Abilities.AbilityType.homingMissle))
        {
            MisslePoolManager.getInstance().createPoolObjects(MissleSide.ENEMY, MissleType.ROCKET, 4);
        }
        if (haveAbil(Abilities.AbilityType.homingThorpede))
        {
            MisslePoolManager.getInstance().createPoolObjects(MissleSide.ENEMY, MissleType.THORPEDE, 4);
        }
        if (haveAbil(Abilities.AbilityType.gas))
        {
            MisslePoolManager.getInstance().createPoolObjects(MissleSide.ENEMY, MissleType.GAS, 6);
        }
        if (haveAbil(Abilities.AbilityType.mines))
        {
            MisslePoolManager.getInstance().createPoolObjects(MissleSide.ENEMY, MissleType.MINES, 30);
        }
        if (haveAbil(Abilities.AbilityType.zond))
        {
            MisslePoolManager.getInstance().createPoolObjects(MissleSide.ENEMY, MissleType.ZOND, 5);
        }
        if (haveAbil(Abilities.AbilityType.rocket_barrage))
        {
            MisslePoolManager.getInstance().createPoolObjects(MissleSide.ENEMY, MissleType.ROCKET, 24);
        }

        if (haveAbil(Abilities.AbilityType.emc))
        {
            for (i = 0; i < 3; i++)
            {
                mir_tmp = Instantiate(Templates.getInstance().EcmExplosion);
                mir_tmp.transform.SetParent(this.transform);
                mir_tmp.transform.localPosition = Vector3.zero;
                ecm_expl[i] = mir_tmp;
            }
        }

        // Each decoy is a new object tagged as an enemy mirage, holding a MirageBeh, an empty
        // attack icon child, a clone of the collider object, a clone of the ship mesh without its
        // MeshBehaviour, and clones of every fire effect and trail; the fire clones follow the
        // order of fireObjects so onStepStart can copy their states by index.
        if (haveAbil(Abilities.AbilityType.mirage))
        {
            for (i = 0; i < 2; i++)
            {
                mir_tmp = new GameObject("mirage_" + gameObject.name);
                mir_tmp.tag = TagsStorage.MIRAGE_ENEMY;
                mir_tmp.transform.position = transform.position;
                mir_tmp.transform.rotation = transform.rotation;

                // Скрипт
                mir_beh = (MirageBeh)mir_tmp.AddComponent(typeof(MirageBeh));

                // attack_icon
                mir_addi = new GameObject("attack_icon");
                mir_addi.transform.parent = mir_tmp.transform;
                mir_beh.attackIcon = mir_addi;

                // коллайдер
                mir_col = Instantiate(colliderGameObject);
                mir_col.tag = TagsStorage.MIRAGE_ENEMY;
                mir_col.transform.parent = mir_tmp.transform;
                mir_col.transform.localPosition = Vector3.zero;
                mir_col.transform.localRotation = Quaternion.identity;
                mir_col.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                // mesh
                mir_mesh = Instantiate(shipMesh);
                mir_mesh.transform.parent = mir_tmp.transform;
                mir_mesh.transform.localPosition = Vector3.zero;
                mir_mesh.transform.localRotation = Quaternion.identity;
                mir_mesh.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                mir_beh.MeshMaterial = mir_mesh.GetComponent<MeshRenderer>().material;
                Destroy(mir_mesh.GetComponent<MeshBehaviour>());
                // fire objects
                mir_beh.fireObjects = new GameObject[fireObjects.Length];
                for (int g = 0; g < fireObjects.Length; g++)
                {
                    mir_addi = Instantiate(fireObjects[g]);
                    mir_addi.transform.parent = mir_tmp.transform;
                    mir_addi.transform.localPosition = fireObjects[g].transform.localPosition;
                    mir_addi.transform.localRotation = fireObjects[g].transform.localRotation;
                    mir_addi.transform.localScale = fireObjects[g].transform.localScale;
                    mir_beh.fireObjects[g] = mir_addi;
                }

                // trails
                for (int g = 0; g < trails.Length; g++)
                {
                    mir_addi = Instantiate(trails[g]);
                    mir_addi.transform.parent = mir_tmp.transform;
                    mir_addi.transform.localPosition = trails[g].transform.localPosition;
                    mir_addi.transform.localRotation = trails[g].transform.localRotation;
                    mir_addi.transform.localScale = trails[g].transform.localScale;
                }

                mir_tmp.SetActive(false);

                mirage_objs[i] = mir_beh;
            }
        }

    }

    /// <summary>
    /// Set when the ship enters or leaves a hiding nebula.
    /// </summary>
    public void InHiddenArea(bool f)
    {
        hiddenNebula = f;
    }

    public bool HiddenByNebula
    {
        get
        {
            return hiddenNebula;
        }
    }

    /// <summary>
    /// Filled in Start from ShipNamesManager.
    /// </summary>
    private string ship_name;

    public string ShipName
    {
        get
        {
            return ship_name;
        }
    }

    private MeshFilter mf;
    private Mesh msh;
    /// <summary>
    /// Squared vision radius and squared third of it, recomputed by onStepStart whenever radar
    /// changes the radius.
    /// </summary>
    private float visAreaSqr, visArea3Sqr;

    public float VisionAreaSqr
    {
        get
        {
            return visAreaSqr;
        }
    }

    public float VisionArea3Sqr
    {
        get
        {
            return visArea3Sqr;
        }
    }

    private Transform damagePanelTransform, defectPanelTransform, shipMeshTransform;

    public Transform SelfTransform
    {
        get
        {
            return selfTransform;
        }
    }

    /// <summary>
    /// Order matters: selfTransform is cached first, the prewarp start is derived from the placed
    /// position before the template loads, and the template must be loaded before fillConstraints,
    /// initAbils and createArcs read it. fireStates is allocated after them, and damagePanel must
    /// be assigned because its DamagePanel component is read without a check.
    /// </summary>
    private void Start()
    {
        _nearMisslesRangeSqr = Mathf.Pow(NearMisslesRange, 2);
        if (damagePanel != null)
        {
            damagePanelTransform = damagePanel.transform;
        }

        if (defectPanel != null)
        {
            defectPanelTransform = defectPanel.transform;
        }

        selfTransform = transform;

        layerMask = LayerMask.GetMask("common_obstacles", "enemy_obstacles");

        sel_unit = GetComponentInChildren<SelectionUnit>();
        if (sel_unit != null)
            foreach (Transform t in sel_unit.transform)
            {
                t.gameObject.GetComponent<SpriteRenderer>().color = SelectionRectColor;
            }

        ship_name = ShipNamesManager.GetInstance().GetNameEnemy();

        // Prewarp: the placed position becomes the destination, and the ship is moved
        // prewarpBackDist units along States.oneVec1 turned by minus its heading, so with a
        // distance of 10 and heading 0 it starts at position + oneVec1 × 10.
        if (enablePrewarp)
        {
            prewarpDelay = UnityEngine.Random.Range(prewarpDelayFrom, prewarpDelayTo);

            gameObject.SetActive(false);
            // Сохраняем координаты начальной позиции
            targetPrewarpPos.Set(transform.position.x, transform.position.y);
            // Вычисляем стартовую позицию

            prewarpStartPos = States.oneVec1 * prewarpBackDist;
            prewarpStartPos = Quaternion.Euler(0, 0, -transform.eulerAngles.z) * prewarpStartPos;
            prewarpStartPos.Set(prewarpStartPos.x + transform.position.x, prewarpStartPos.y + transform.position.y);

            transform.position = prewarpStartPos;
            gameObject.SetActive(true);
        }

        if (prewarpParticle != null)
            prewarpParticle.SetActive(false);

        dmgPanelPos = new Vector3(0.0f, 3.0f, 0.0f);
        planeTemplate = Templates.getInstance().getPlaneTemplate(planeTemplateId);

        // Obstacle rays reach twice the template's maxRange and sweep the turn limit plus 10°.
        obstacleRayDist = planeTemplate.maxRange * 2.0f;
        obstacleRayAngle = Mathf.Clamp(planeTemplate.maxTurnAngle + 10.0f, 0, 180);

        calculatePreferencedDirection();

        GameStorage.getInstance().addToList(this);

        bodyMeshRenderer = shipMesh.GetComponent<MeshRenderer>();
        bodyMeshRenderer.material = HDMaterial;
        // The HD material is used and tinted fully red.
        bodyMeshRenderer.material.SetColor("_Color", new Color32(255, 0, 0, 255));
        shipMeshTransform = shipMesh.transform;

        ParticleSystemRenderer[] pr = GetComponentsInChildren<ParticleSystemRenderer>(true);

        foreach (ParticleSystemRenderer r in pr)
        {
            // Particle renderers on objects whose name starts with "trail" get the stencil
            // material as their shared material.
            if (r.gameObject.name.StartsWith("trail"))
            {
                r.sharedMaterial = Templates.getInstance().GunParticleNpStencil;
            }
        }

        vis_area = planeTemplate.visionRadius;
        visAreaSqr = Mathf.Pow(vis_area, 2);
        visArea3Sqr = Mathf.Pow(vis_area / 3.0f, 2);

        bodyCollider = colliderGameObject.GetComponent<Collider2D>();

        initBullets();

        fillConstraints();

        initAbils();

        createArcs();

        // Начальная инициализация состояний, в которых пожары
        // Так как все пожары перед стартом должны отключаться
        fireStates = new bool[fireObjects.Length];
        // Every fire starts off; Attacked and the pictogram code read these flags by index, so
        // they must exist before the first hit.
        for (i = 0; i < fireStates.Length; i++)
        {
            fireStates[i] = false;
        }

        explosedState = new bool[explosionParticles.Length];
        for (i = 0; i < explosionParticles.Length; i++)
        {
            explosedState[i] = false;
        }

        dmg_panel_script = damagePanel.GetComponent<DamagePanel>();

        damagePanel.SetActive(false);

        // The first roll waits a random idle interval.
        deltaRoll = UnityEngine.Random.Range(RollSettings.minIntervalBound, RollSettings.maxIntervalBound);

        rollAnimate = false;

        // A red arrow is created and linked both ways, to the mesh behaviour and back to this
        // ship.
        tempGo = Instantiate(Templates.getInstance().redArrowPrefab,
            this.transform.position,
            Quaternion.identity);

        shipMesh.GetComponent<MeshBehaviour>().arrow = tempGo;

        tempGo.GetComponent<ArrowBeh>().referencedShip = gameObject;

        shipMesh.GetComponent<MeshBehaviour>().allocate();

        // Recomputes the squared vision areas from VisionRadius, which still holds the template
        // radius here.
        visAreaSqr = Mathf.Pow(VisionRadius, 2);
        visArea3Sqr = Mathf.Pow(VisionRadius / 3.0f, 2);

        if (DEBUG_TRACE_TRAJECTORY)
        {
            lineRenderer = gameObject.GetComponent<LineRenderer>();
        }

        if (DEBUG_TEST_GUN_MESH)
        {
            initTestGunsMeshes();
        }

        if (enablePrewarp)
        {
            PrewarpManager.getInstance().RegisterShip(this);
        }

        if (ENABLE_PICTOGRAM)
        {
            PICTOGRAM.SetActive(false);
        }
    }
}
