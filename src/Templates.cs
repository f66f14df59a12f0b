/*
 * Holds three layers of game data and hands them out through one lazily made instance. Static
 * tables are filled once per process when the class is first touched: guns first, then the ship
 * classes built from those guns. Ranks, missions and campaigns are instance fields, made together
 * with the instance. Prefabs are assembled by BuildPrefabs, which getInstance runs on first use
 * and again whenever the red arrow prefab is gone. Ship classes are handed out as deep copies, so
 * each ship keeps its own gun and ability state. Gun templates, missions and campaigns are handed
 * out as the shared objects themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using static Templates.PlaneTemplates;

// The game's data (ships, guns, ranks, campaigns and their missions, achievements) and the prefabs that the code
// instantiates, built here in code; art is blank (Resources placeholders).
public class Templates
{
    #region Data types

    /// <summary>
    /// Ship classes. The value is the icon name "ships_icons/{id}", the prefab path "prefab/ships/{id}" and the ship id
    /// of fleets (FleetManager, expedition saves); -4 marks an empty slot there. Append only.
    /// </summary>
    public enum PlaneTemplates
    {
        /// <summary>
        /// Allies hold 0..4 and 10..14, enemies 5..9 and 15..19. IsAlly tests the enum name for the
        /// prefix "Ally", and BuildShip treats every value from AllyHeavyFighter up as a fighter. A
        /// renamed or renumbered entry changes both results.
        /// </summary>
        AllyCorvette = 0,
        AllyFrigate = 1,
        AllyDestroyer = 2,
        AllyCruiser = 3,
        AllyBattlecruiser = 4,
        EnemyCorvette = 5,
        EnemyFrigate = 6,
        EnemyDestroyer = 7,
        EnemyCruiser = 8,
        EnemyBattlecruiser = 9,
        /// <summary>
        /// This is the fighter boundary. Values from here up, enemy fighters 15..19 included, get
        /// AttackPrio.SMALL in BuildShip whatever their hp.
        /// </summary>
        AllyHeavyFighter = 10,
        AllyNewFighter = 11,
        AllyNewScout = 12,
        AllyRoundFighter = 13,
        AllyShieldedFighter = 14,
        EnemyHeavyFighter = 15,
        EnemyNewFighter = 16,
        EnemyNewScout = 17,
        EnemyRoundFighter = 18,
        EnemyShieldedFighter = 19
    }

    /// <summary>
    /// gunTable holds one shared instance per gun. Every GunOnShuttle with that gun id points at
    /// the same object, so a change to its fields reaches all ships carrying it.
    /// </summary>
    public class GunTemplate
    {
        /// <summary>
        /// Filled by the static constructor from "guns_icons/{index}" after the table is built.
        /// </summary>
        public Sprite icon;
        public string gunName;
        public int damageMin, damageMax;
        public float bulletSpeed;       // world units per second
        public float attackRange;       // world units
        public float bulletDispersion;  // world units of spread at the target
        public float reuse;             // seconds between shots
        public float attackAngle;       // half-angle of the firing arc, degrees
        public BulletType gunType;
        public GameObject arcPrefab;    // null: "prefab/gunArcPrefab"

        /// <summary>
        /// MemberwiseClone copies the numbers and the name, but icon and arcPrefab still refer to
        /// the same Sprite and GameObject as the original.
        /// </summary>
        public GunTemplate Copy() { return (GunTemplate)MemberwiseClone(); }
    }

    /// <summary>A gun mounted on a ship; ready/shotTime/target are the state of that ship's gun.</summary>
    public class GunOnShuttle
    {
        /// <summary>
        /// Index into gunTable, valid from 0 to 8. Any other value makes the constructor throw
        /// IndexOutOfRangeException.
        /// </summary>
        public int gunId;
        public Vector2 pos;             // mount offset, ship-local and negated (TransformPoint(-pos))
        public float turnAngle;         // direction of the arc from the bow, degrees
        /// <summary>
        /// A new mount starts able to fire. Copy builds a new mount, so a copied ship's guns start
        /// ready whatever the source's state was.
        /// </summary>
        public bool ready = true;
        public float shotTime;
        public object target;           // the GameObject being fired at, or null
        public GunTemplate gunTempl;

        public GunOnShuttle(int gunId, float x, float y, float turnAngle)
        {
            this.gunId = gunId;
            pos = new Vector2(x, y);
            this.turnAngle = turnAngle;
            // Takes the table entry itself, not a copy.
            gunTempl = gunTable[gunId];
        }

        /// <summary>
        /// Carries over only the id, mount position and arc direction. ready, shotTime and target
        /// start fresh, and gunTempl is looked up again, so it is the same shared table entry.
        /// </summary>
        public GunOnShuttle Copy()
        {
            return new GunOnShuttle(gunId, pos.x, pos.y, turnAngle);
        }
    }

    public class ShipAbility
    {
        public int ID;      // Abilities.AbilityType
        public int Count;   // charges at the start of a battle

        /// <summary>
        /// Stores the enum as its int value, so ID can be cast back to Abilities.AbilityType, as
        /// PlaneTemplate.Copy does.
        /// </summary>
        public ShipAbility(Abilities.AbilityType type, int count)
        {
            ID = (int)type;
            Count = count;
        }
    }

    /// <summary>
    /// The numbers of one ship class. Entries in the planes table are templates only.
    /// getPlaneTemplate hands out Copy() results, so a ship's changes to its guns or ability counts
    /// never reach the table or other ships.
    /// </summary>
    public class PlaneTemplate
    {
        public string classname, type, description;
        public int hp;
        public float maxRange, minRange;            // path length of a 3 s turn, world units ("Speed")
        public float maxTurnAngle;                  // degrees per turn ("Turn rate")
        public float lowerSmooth, upperSmooth;      // Bézier control point factors of a turn
        public float lowerSmooth360, upperSmooth360;
        public float lowerSmoothDT, upperSmoothDT;
        public float visionRadius;
        public int campaignCost;                    // fleet points
        /// <summary>
        /// Only the battlecruiser class sets these (true, 10 points). Twin copies them, so its
        /// enemy twin carries the same bonus.
        /// </summary>
        public bool HaveFPBonus;
        public int FPBonus;
        public int Expedition_Cost, Expedition_Exp, Expedition_Rank;
        public List<ShipAbility> abilities = new List<ShipAbility>();
        /// <summary>
        /// An untyped list. Copy casts each element to GunOnShuttle, so anything else stored here
        /// makes Copy throw InvalidCastException.
        /// </summary>
        public ArrayList guns = new ArrayList();    // of GunOnShuttle

        /// <summary>A copy with its own gun and ability objects.</summary>
        public PlaneTemplate Copy()
        {
            // The shallow clone already holds every number and string. Only the two lists would
            // still be shared with the template, so they are replaced below.
            PlaneTemplate c = (PlaneTemplate)MemberwiseClone();
            c.abilities = new List<ShipAbility>();
            // Rebuilt from ID and Count, so a change to one copy's Count leaves the template and
            // other copies alone.
            foreach (ShipAbility a in abilities)
                c.abilities.Add(new ShipAbility((Abilities.AbilityType)a.ID, a.Count));
            c.guns = new ArrayList();
            // Each gun goes through GunOnShuttle.Copy, which resets its reload state and target
            // but keeps the shared GunTemplate.
            foreach (GunOnShuttle g in guns)
                c.guns.Add(g.Copy());
            return c;
        }
    }

    public class WayArc
    {
        public float from, to, center, size;
    }

    public class LevelInfo
    {
        /// <summary>
        /// The mission's number inside its campaign. In the dogfight campaign it differs from the
        /// dictionary key: key 21 holds num 1 and key 30 holds num 10.
        /// </summary>
        public int num;
        public string levelName, description;
        public int ships_count;         // slots of the player's fleet
        /// <summary>
        /// In mission 1, three slots and 15 points, with only the 5-point corvette on offer, let
        /// exactly three corvettes fit.
        /// </summary>
        public int maxFleetPoints;
        public int[] ships_available;   // PlaneTemplates ids the player may take
        public int[] enemy_ships;       // PlaneTemplates ids of the enemy fleet

        public LevelInfo(int num, string levelName, string description, int ships_count, int maxFleetPoints, int[] ships_available, int[] enemy_ships)
        {
            this.num = num;
            this.levelName = levelName;
            this.description = description;
            this.ships_count = ships_count;
            this.maxFleetPoints = maxFleetPoints;
            this.ships_available = ships_available;
            this.enemy_ships = enemy_ships;
        }
    }

    /// <summary>
    /// A campaign is an ordered list of level keys for getLevel, with a name, a description and a
    /// default rank.
    /// </summary>
    public class CampaignInfo
    {
        public int id;
        public string name, desc;
        public int defaultRank;
        public int[] levels;            // level ids (getLevel)
    }

    public class RankInfo
    {
        public string name;
        public Sprite img;

        /// <summary>
        /// Loads the rank's sprite as soon as the rank is constructed. For the ranks table that
        /// happens each time a Templates instance is created.
        /// </summary>
        public RankInfo(string name, string img)
        {
            this.name = name;
            this.img = Resources.Load<Sprite>("gui/skinsLow/img/ranks/" + img);
        }
    }

    public static class AbilitiesIcons
    {
        /// <summary>
        /// Builds the path from the type's int value. Value 3 gives "abilities_icons/3", or
        /// "abilities_icons/3_active" when active is true.
        /// </summary>
        public static Sprite getIcon(Abilities.AbilityType type, bool active)
        {
            return Resources.Load<Sprite>("abilities_icons/" + (int)type + (active ? "_active" : ""));
        }
    }

    public static class AchievementsNames
    {
        public static string getName(GoogleAchieves a)
        {
            switch (a)
            {
                case GoogleAchieves.BAD_DAY: return "Bad Day";
                case GoogleAchieves.KILLSTREAK: return "Killstreak";
                case GoogleAchieves.CONSTELLATION: return "Constellation";
                case GoogleAchieves.WASNT_ME: return "It Wasn't Me";
                case GoogleAchieves.DOMINANT_STRATEGY: return "Dominant Strategy";
                case GoogleAchieves.GRIM_REAPER: return "Grim Reaper";
                case GoogleAchieves.TACTICAL_GENIUS: return "Tactical Genius";
                case GoogleAchieves.SMALL_AND_DEADLY: return "Small and Deadly";
                case GoogleAchieves.OL_GOOD_GAS: return "Ol' Good Gas";
                case GoogleAchieves.TECH_SUPREMACY: return "Tech Supremacy";
                case GoogleAchieves.GRAND_ADMIRAL: return "Grand Admiral";
            }
            // Any value without a case above falls back to its enum identifier text.
            return a.ToString();
        }
    }

    public static class AchievementsIcons
    {
        public static Sprite getIcon(GoogleAchieves a)
        {
            return Resources.Load<Sprite>("achievements_icons/" + (int)a);
        }
    }

    public static class AchievementsRewards
    {
        /// <summary>Skirmish stars for the achievement.</summary>
        public static int getReward(GoogleAchieves a)
        {
            switch (a)
            {
                case GoogleAchieves.BAD_DAY: return 5;
                case GoogleAchieves.KILLSTREAK: return 10;
                case GoogleAchieves.CONSTELLATION: return 30;
                case GoogleAchieves.WASNT_ME: return 5;
                case GoogleAchieves.DOMINANT_STRATEGY: return 15;
                case GoogleAchieves.GRIM_REAPER: return 30;
                case GoogleAchieves.TACTICAL_GENIUS: return 20;
                case GoogleAchieves.SMALL_AND_DEADLY: return 15;
                case GoogleAchieves.OL_GOOD_GAS: return 10;
                case GoogleAchieves.TECH_SUPREMACY: return 15;
                case GoogleAchieves.GRAND_ADMIRAL: return 50;
            }
            return 0;
        }
    }

    #endregion

    #region Guns

    // index = gunId
    private static readonly GunTemplate[] gunTable =
    {
        new GunTemplate { gunName = "Light Blaster", damageMin = 3, damageMax = 5, bulletSpeed = 30, attackRange = 9, bulletDispersion = 0.6f, reuse = 0.5f, attackAngle = 30, gunType = BulletType.GUN_SMALL_BULLET },
        new GunTemplate { gunName = "Twin Blaster", damageMin = 2, damageMax = 4, bulletSpeed = 32, attackRange = 8, bulletDispersion = 0.8f, reuse = 0.375f, attackAngle = 40, gunType = BulletType.GUN_SMALL_BULLET2 },
        new GunTemplate { gunName = "Pulse Cannon", damageMin = 4, damageMax = 7, bulletSpeed = 28, attackRange = 10, bulletDispersion = 0.5f, reuse = 0.75f, attackAngle = 25, gunType = BulletType.GUN_SMALL_BULLET3 },
        new GunTemplate { gunName = "Corvette Autocannon", damageMin = 4, damageMax = 6, bulletSpeed = 26, attackRange = 10, bulletDispersion = 0.7f, reuse = 0.5f, attackAngle = 45, gunType = BulletType.GUN_CORVETTE_BULLET },
        new GunTemplate { gunName = "Laser Turret", damageMin = 8, damageMax = 12, bulletSpeed = 24, attackRange = 12, bulletDispersion = 0.8f, reuse = 1f, attackAngle = 50, gunType = BulletType.GUN_MID_BULLET },
        new GunTemplate { gunName = "Ion Cannon", damageMin = 10, damageMax = 15, bulletSpeed = 22, attackRange = 12, bulletDispersion = 0.6f, reuse = 1.2f, attackAngle = 35, gunType = BulletType.GUN_MID_BULLET2 },
        new GunTemplate { gunName = "Heavy Cannon", damageMin = 18, damageMax = 26, bulletSpeed = 20, attackRange = 14, bulletDispersion = 1f, reuse = 1.5f, attackAngle = 40, gunType = BulletType.GUN_LARGE_BULLET },
        new GunTemplate { gunName = "Plasma Lance", damageMin = 22, damageMax = 32, bulletSpeed = 18, attackRange = 15, bulletDispersion = 0.8f, reuse = 2f, attackAngle = 25, gunType = BulletType.GUN_LARGE_BULLET2 },
        new GunTemplate { gunName = "Main Battery", damageMin = 35, damageMax = 50, bulletSpeed = 16, attackRange = 16, bulletDispersion = 1.2f, reuse = 3f, attackAngle = 30, gunType = BulletType.GUN_BATTLECRUISER_BULLET },
    };

    /// <summary>
    /// Runs after all static field initializers, so gunTable and planes are both complete here. The
    /// planes' guns hold references to these same GunTemplate objects, so the icons set now show
    /// through them too.
    /// </summary>
    static Templates()
    {
        for (int i = 0; i < gunTable.Length; i++)
            gunTable[i].icon = Resources.Load<Sprite>("guns_icons/" + i);
    }

    /// <summary>
    /// Returns the shared table entry, not a copy, and ids outside 0..8 throw
    /// IndexOutOfRangeException. It is an instance method over static data, so callers reach it
    /// through getInstance().
    /// </summary>
    public GunTemplate getGunTemplate(int gunId)
    {
        return gunTable[gunId];
    }

    #endregion

    #region Ships

    /// <summary>
    /// Ability and Gun are shorthands that keep the tables below to one short call per ability or
    /// mount.
    /// </summary>
    private static ShipAbility Ability(Abilities.AbilityType type, int count)
    {
        return new ShipAbility(type, count);
    }

    private static GunOnShuttle Gun(int gunId, float x, float y, float turnAngle)
    {
        return new GunOnShuttle(gunId, x, y, turnAngle);
    }

    /// <summary>
    /// Appends to the template's own lists and returns the same object, so the call can sit inside
    /// a dictionary assignment.
    /// </summary>
    private static PlaneTemplate Ship(PlaneTemplate t, ShipAbility[] abilities, GunOnShuttle[] guns)
    {
        t.abilities.AddRange(abilities);
        t.guns.AddRange(guns);
        return t;
    }

    /// <summary>The enemy twin of an ally class: the same numbers under its own name.</summary>
    private static PlaneTemplate Twin(PlaneTemplate ally, string classname, string description)
    {
        // A deep copy, so the enemy class gets its own gun and ability objects. Hp, speed, costs
        // and the fleet-point bonus stay equal to the ally's.
        PlaneTemplate t = ally.Copy();
        t.classname = classname;
        t.description = description;
        return t;
    }

    /// <summary>
    /// Static initializers run in textual order, so gunTable already exists when BuildPlanes
    /// constructs GunOnShuttle objects that read it. Declaring this field above gunTable would make
    /// that lookup hit null.
    /// </summary>
    private static readonly Dictionary<PlaneTemplates, PlaneTemplate> planes = BuildPlanes();

    /// <summary>
    /// Each ally is built with Ship and each enemy as a Twin of an ally. Ally entries must
    /// therefore come before the twins that read them.
    /// </summary>
    private static Dictionary<PlaneTemplates, PlaneTemplate> BuildPlanes()
    {
        var p = new Dictionary<PlaneTemplates, PlaneTemplate>();

        // The main fleet.
        p[PlaneTemplates.AllyCorvette] = Ship(new PlaneTemplate
        {
            classname = "Falcon", type = "corvette", hp = 160,
            description = "A fast escort with two autocannons and a homing missile rack. Cheap, agile and fragile.",
            maxRange = 10, minRange = 4, maxTurnAngle = 60, lowerSmooth = 1f, upperSmooth = 0.4f,
            lowerSmooth360 = 2f, upperSmooth360 = 0.8f, lowerSmoothDT = 0.6f, upperSmoothDT = 0.25f, visionRadius = 35,
            campaignCost = 5, Expedition_Cost = 6000, Expedition_Exp = 100, Expedition_Rank = 0
        },
        new[] { Ability(Abilities.AbilityType.homingMissle, 2), Ability(Abilities.AbilityType.doubleThrottle, 2), Ability(Abilities.AbilityType.halfRoundTurn, 1) },
        new[] { Gun(3, 0.4f, 0.8f, 0), Gun(3, -0.4f, 0.8f, 0) });

        // Mounts are negated when placed, and a ship's heading-0 axis is (0, -1), so a positive y
        // points toward the bow. Here the pulse cannons at y = 1 aim along the bow with turnAngle
        // 0, and the laser turrets at x = ±0.5 cover the sides at ±90 degrees.
        p[PlaneTemplates.AllyFrigate] = Ship(new PlaneTemplate
        {
            classname = "Heron", type = "frigate", hp = 280,
            description = "A line frigate: pulse cannons in the bow, laser turrets on both sides, a minelayer and a shield.",
            maxRange = 9, minRange = 4, maxTurnAngle = 50, lowerSmooth = 1f, upperSmooth = 0.4f,
            lowerSmooth360 = 2f, upperSmooth360 = 0.8f, lowerSmoothDT = 0.6f, upperSmoothDT = 0.25f, visionRadius = 38,
            campaignCost = 8, Expedition_Cost = 10000, Expedition_Exp = 180, Expedition_Rank = 2
        },
        new[] { Ability(Abilities.AbilityType.mines, 2), Ability(Abilities.AbilityType.shield, 1), Ability(Abilities.AbilityType.long_range, 2), Ability(Abilities.AbilityType.turnAround, 1) },
        new[] { Gun(2, 0.3f, 1f, 0), Gun(2, -0.3f, 1f, 0), Gun(4, 0.5f, 0, 90), Gun(4, -0.5f, 0, -90) });

        // The bow pair are Ion Cannons (id 5). The Light Blaster (id 0) at y = -1.2 with turnAngle
        // 180 is a single stern gun.
        p[PlaneTemplates.AllyDestroyer] = Ship(new PlaneTemplate
        {
            classname = "Osprey", type = "destroyer", hp = 450,
            description = "A torpedo destroyer with ion cannons forward and laser broadsides. Hunts larger ships.",
            maxRange = 8, minRange = 3.5f, maxTurnAngle = 45, lowerSmooth = 1f, upperSmooth = 0.45f,
            lowerSmooth360 = 2.2f, upperSmooth360 = 0.9f, lowerSmoothDT = 0.6f, upperSmoothDT = 0.25f, visionRadius = 40,
            campaignCost = 12, Expedition_Cost = 16000, Expedition_Exp = 300, Expedition_Rank = 4
        },
        new[] { Ability(Abilities.AbilityType.homingThorpede, 2), Ability(Abilities.AbilityType.rocket_barrage, 1), Ability(Abilities.AbilityType.radar, 1), Ability(Abilities.AbilityType.double_angle, 2), Ability(Abilities.AbilityType.halfRoundTurn, 1) },
        new[] { Gun(5, 0.3f, 1.3f, 0), Gun(5, -0.3f, 1.3f, 0), Gun(4, 0.6f, 0, 90), Gun(4, -0.6f, 0, -90), Gun(0, 0, -1.2f, 180) });

        // Eight mounts: two Heavy Cannons (id 6) forward, and four Laser Turrets on the sides,
        // split fore and aft at ±80 and ±110 degrees. Two Light Blasters cover the stern quarters
        // at ±135.
        p[PlaneTemplates.AllyCruiser] = Ship(new PlaneTemplate
        {
            classname = "Albatross", type = "cruiser", hp = 750,
            description = "A heavy cruiser built for broadsides, carrying gas, probes, an ECM suite and a mirage projector.",
            maxRange = 7, minRange = 3, maxTurnAngle = 40, lowerSmooth = 1.1f, upperSmooth = 0.45f,
            lowerSmooth360 = 2.4f, upperSmooth360 = 1f, lowerSmoothDT = 0.7f, upperSmoothDT = 0.3f, visionRadius = 42,
            campaignCost = 20, Expedition_Cost = 26000, Expedition_Exp = 550, Expedition_Rank = 7
        },
        new[] { Ability(Abilities.AbilityType.gas, 2), Ability(Abilities.AbilityType.zond, 2), Ability(Abilities.AbilityType.shield, 2), Ability(Abilities.AbilityType.emc, 1), Ability(Abilities.AbilityType.rage, 2), Ability(Abilities.AbilityType.mirage, 1) },
        new[] { Gun(6, 0.4f, 1.6f, 0), Gun(6, -0.4f, 1.6f, 0), Gun(4, 0.8f, 0.5f, 80), Gun(4, -0.8f, 0.5f, -80), Gun(4, 0.8f, -0.5f, 110), Gun(4, -0.8f, -0.5f, -110), Gun(0, 0.5f, -1.4f, 135), Gun(0, -0.5f, -1.4f, -135) });

        // Nine mounts. The Main Battery (id 8) at the bow has range 16, the longest in gunTable.
        // Beside it, two Plasma Lances (range 15) are angled 10 degrees out.
        p[PlaneTemplates.AllyBattlecruiser] = Ship(new PlaneTemplate
        {
            classname = "Condor", type = "battlecruiser", hp = 1300,
            description = "The fleet flagship. Its main battery outranges every gun, and its command deck grants extra fleet points.",
            maxRange = 6, minRange = 3, maxTurnAngle = 35, lowerSmooth = 1.2f, upperSmooth = 0.5f,
            lowerSmooth360 = 2.6f, upperSmooth360 = 1.1f, lowerSmoothDT = 0.7f, upperSmoothDT = 0.3f, visionRadius = 45,
            campaignCost = 35, HaveFPBonus = true, FPBonus = 10, Expedition_Cost = 45000, Expedition_Exp = 1000, Expedition_Rank = 10
        },
        new[] { Ability(Abilities.AbilityType.rocket_barrage, 2), Ability(Abilities.AbilityType.homingThorpede, 2), Ability(Abilities.AbilityType.emc, 2), Ability(Abilities.AbilityType.shield, 2), Ability(Abilities.AbilityType.radar, 1), Ability(Abilities.AbilityType.long_range, 2), Ability(Abilities.AbilityType.rage, 1) },
        new[] { Gun(8, 0, 2.2f, 0), Gun(7, 0.5f, 1.8f, 10), Gun(7, -0.5f, 1.8f, -10), Gun(6, 1f, 0.6f, 90), Gun(6, -1f, 0.6f, -90), Gun(6, 1f, -0.6f, 90), Gun(6, -1f, -0.6f, -90), Gun(4, 0.7f, -1.8f, 135), Gun(4, -0.7f, -1.8f, -135) });

        // Twins read the ally entries above, so these lines must stay after them. A reorder throws
        // KeyNotFoundException.
        p[PlaneTemplates.EnemyCorvette] = Twin(p[PlaneTemplates.AllyCorvette], "Wasp", "A raider corvette that strikes in packs with autocannons and homing missiles.");
        p[PlaneTemplates.EnemyFrigate] = Twin(p[PlaneTemplates.AllyFrigate], "Mantis", "A pirate frigate that mines the approaches and shields itself when cornered.");
        p[PlaneTemplates.EnemyDestroyer] = Twin(p[PlaneTemplates.AllyDestroyer], "Scorpion", "A torpedo destroyer: keep away from its bow.");
        p[PlaneTemplates.EnemyCruiser] = Twin(p[PlaneTemplates.AllyCruiser], "Tarantula", "A heavy cruiser that hides behind gas clouds, mirages and ECM.");
        p[PlaneTemplates.EnemyBattlecruiser] = Twin(p[PlaneTemplates.AllyBattlecruiser], "Leviathan", "The enemy flagship, with a main battery of terrible reach.");

        // The dogfight fighters (not in expeditions).
        p[PlaneTemplates.AllyHeavyFighter] = Ship(new PlaneTemplate
        {
            classname = "Hammer", type = "heavy fighter", hp = 90,
            description = "An armoured fighter with twin blasters and a missile.",
            maxRange = 13, minRange = 5, maxTurnAngle = 70, lowerSmooth = 0.9f, upperSmooth = 0.35f,
            lowerSmooth360 = 1.8f, upperSmooth360 = 0.7f, lowerSmoothDT = 0.5f, upperSmoothDT = 0.2f, visionRadius = 35,
            campaignCost = 3, Expedition_Cost = 3000, Expedition_Exp = 50, Expedition_Rank = 0
        },
        new[] { Ability(Abilities.AbilityType.homingMissle, 2), Ability(Abilities.AbilityType.rage, 1), Ability(Abilities.AbilityType.turnAround, 1) },
        new[] { Gun(1, 0.3f, 0.5f, 0), Gun(1, -0.3f, 0.5f, 0) });

        // Fighters trade hull for speed. maxRange here runs 11..16, against 6..10 for the main
        // fleet, and turn rates go up to 90 degrees per turn against at most 60.
        p[PlaneTemplates.AllyNewFighter] = Ship(new PlaneTemplate
        {
            classname = "Swift", type = "fighter", hp = 70,
            description = "A light interceptor, the fastest gun in the squadron.",
            maxRange = 15, minRange = 6, maxTurnAngle = 80, lowerSmooth = 0.9f, upperSmooth = 0.35f,
            lowerSmooth360 = 1.8f, upperSmooth360 = 0.7f, lowerSmoothDT = 0.5f, upperSmoothDT = 0.2f, visionRadius = 35,
            campaignCost = 2, Expedition_Cost = 2000, Expedition_Exp = 40, Expedition_Rank = 0
        },
        new[] { Ability(Abilities.AbilityType.halfRoundTurn, 2), Ability(Abilities.AbilityType.doubleThrottle, 2), Ability(Abilities.AbilityType.rage, 1) },
        new[] { Gun(0, 0.25f, 0.5f, 0), Gun(0, -0.25f, 0.5f, 0) });

        // The only class with a single gun. Its visionRadius of 50 is the widest in the table.
        p[PlaneTemplates.AllyNewScout] = Ship(new PlaneTemplate
        {
            classname = "Lynx", type = "scout", hp = 50,
            description = "A scout with long sight, a radar and probes; it fights only when it must.",
            maxRange = 16, minRange = 6, maxTurnAngle = 85, lowerSmooth = 0.9f, upperSmooth = 0.35f,
            lowerSmooth360 = 1.8f, upperSmooth360 = 0.7f, lowerSmoothDT = 0.5f, upperSmoothDT = 0.2f, visionRadius = 50,
            campaignCost = 2, Expedition_Cost = 2000, Expedition_Exp = 40, Expedition_Rank = 0
        },
        new[] { Ability(Abilities.AbilityType.radar, 2), Ability(Abilities.AbilityType.zond, 2), Ability(Abilities.AbilityType.doubleThrottle, 2), Ability(Abilities.AbilityType.mirage, 1) },
        new[] { Gun(0, 0, 0.5f, 0) });

        // The three mounts face forward and to both sides, at 0, 90 and -90 degrees.
        p[PlaneTemplates.AllyRoundFighter] = Ship(new PlaneTemplate
        {
            classname = "Orb", type = "fighter", hp = 80,
            description = "A disc fighter with guns on three sides that turns on the spot.",
            maxRange = 12, minRange = 5, maxTurnAngle = 90, lowerSmooth = 0.9f, upperSmooth = 0.35f,
            lowerSmooth360 = 1.8f, upperSmooth360 = 0.7f, lowerSmoothDT = 0.5f, upperSmoothDT = 0.2f, visionRadius = 35,
            campaignCost = 3, Expedition_Cost = 3000, Expedition_Exp = 50, Expedition_Rank = 0
        },
        new[] { Ability(Abilities.AbilityType.turnAround, 2), Ability(Abilities.AbilityType.double_angle, 2), Ability(Abilities.AbilityType.mines, 1) },
        new[] { Gun(2, 0, 0.5f, 0), Gun(0, 0.4f, 0, 90), Gun(0, -0.4f, 0, -90) });

        // Its three shield charges are the most shield charges any class starts with.
        p[PlaneTemplates.AllyShieldedFighter] = Ship(new PlaneTemplate
        {
            classname = "Aegis", type = "shielded fighter", hp = 110,
            description = "A slow fighter with a strong shield generator; gas hurts it less.",
            maxRange = 11, minRange = 4, maxTurnAngle = 60, lowerSmooth = 0.9f, upperSmooth = 0.35f,
            lowerSmooth360 = 1.8f, upperSmooth360 = 0.7f, lowerSmoothDT = 0.5f, upperSmoothDT = 0.2f, visionRadius = 35,
            campaignCost = 4, Expedition_Cost = 4000, Expedition_Exp = 60, Expedition_Rank = 0
        },
        new[] { Ability(Abilities.AbilityType.shield, 3), Ability(Abilities.AbilityType.long_range, 1), Ability(Abilities.AbilityType.halfRoundTurn, 1) },
        new[] { Gun(1, 0.3f, 0.5f, 0), Gun(1, -0.3f, 0.5f, 0) });

        // Fighter twins likewise follow their allies. As fighters, each of them gets
        // AttackPrio.SMALL in BuildShip.
        p[PlaneTemplates.EnemyHeavyFighter] = Twin(p[PlaneTemplates.AllyHeavyFighter], "Maul", "A raider heavy fighter with twin blasters and a missile.");
        p[PlaneTemplates.EnemyNewFighter] = Twin(p[PlaneTemplates.AllyNewFighter], "Viper", "A raider interceptor, fast and lightly armed.");
        p[PlaneTemplates.EnemyNewScout] = Twin(p[PlaneTemplates.AllyNewScout], "Wisp", "A raider scout that spots for the pack.");
        p[PlaneTemplates.EnemyRoundFighter] = Twin(p[PlaneTemplates.AllyRoundFighter], "Disc", "A raider disc fighter with guns on three sides.");
        p[PlaneTemplates.EnemyShieldedFighter] = Twin(p[PlaneTemplates.AllyShieldedFighter], "Bastion", "A raider fighter behind a strong shield.");

        // Twenty entries, one for each PlaneTemplates value. BuildShip's indexer lookup relies on
        // this for every value BuildPrefabs walks, so a new enum value without an entry here makes
        // BuildPrefabs throw KeyNotFoundException.
        return p;
    }

    /// <summary>A fresh copy of the class's template (its guns keep a ship's reload state), or null for no class (e.g. -4).</summary>
    public PlaneTemplate getPlaneTemplate(int id)
    {
        // The cast does not check the range. -4 becomes an undefined PlaneTemplates value, which
        // the lookup below misses, giving null.
        return getPlaneTemplate((PlaneTemplates)id);
    }

    public PlaneTemplate getPlaneTemplate(PlaneTemplates id)
    {
        PlaneTemplate t;
        // Copies on every call, so two calls for the same class give independent ships.
        return planes.TryGetValue(id, out t) ? t.Copy() : null;
    }

    public static bool IsAlly(PlaneTemplates id)
    {
        // Relies on the enum name, not the number. An undefined value such as -4 prints as "-4"
        // and counts as not allied.
        return id.ToString().StartsWith("Ally");
    }

    #endregion

    #region Ranks, campaigns and missions

    /// <summary>
    /// Fourteen ranks, ids 0..13. The array is built per instance, so its sprites load when
    /// getInstance first creates the object.
    /// </summary>
    private readonly RankInfo[] ranks =
    {
        new RankInfo("Cadet", "rank_0"),
        new RankInfo("Ensign", "rank_1"),
        new RankInfo("Lieutenant Junior Grade", "rank_2"),
        new RankInfo("Lieutenant", "rank_3"),
        new RankInfo("Lieutenant Commander", "rank_4"),
        new RankInfo("Commander", "rank_5"),
        new RankInfo("Captain", "rank_6"),
        new RankInfo("Commodore", "rank_7"),
        new RankInfo("Rear Admiral", "rank_8"),
        new RankInfo("Vice Admiral", "rank_9"),
        new RankInfo("Admiral", "rank_10"),
        new RankInfo("Fleet Admiral", "rank_11"),
        new RankInfo("Grand Admiral", "rank_12"),
        new RankInfo("Supreme Commander", "rank_13"),
    };

    public RankInfo getRank(int id)
    {
        // Out-of-range ids are clamped rather than rejected: -1 gives Cadet and 20 gives Supreme
        // Commander.
        return ranks[Mathf.Clamp(id, 0, ranks.Length - 1)];
    }

    private static int[] Ships(params PlaneTemplates[] ids)
    {
        // Converts the enum ids to the int form that LevelInfo stores.
        int[] r = new int[ids.Length];
        for (int i = 0; i < ids.Length; i++)
            r[i] = (int)ids[i];
        return r;
    }


    // Missions by level id; the main campaign is 1..20, the dogfight campaign 21..30 (its missions 1..10).
    private readonly Dictionary<int, LevelInfo> levels = new Dictionary<int, LevelInfo>
    {
        { 1, new LevelInfo(1, "First Contact", "A pair of raider corvettes crossed the border. Drive them off.", 3, 15, Ships(AllyCorvette),
            Ships(EnemyCorvette, EnemyCorvette)) },
        { 2, new LevelInfo(2, "Border Patrol", "Raiders are probing the patrol line. A frigate has joined your flotilla.", 3, 18, Ships(AllyCorvette, AllyFrigate),
            Ships(EnemyCorvette, EnemyCorvette, EnemyFrigate)) },
        { 3, new LevelInfo(3, "Minefield", "The raiders guard their retreat with a minelayer. Destroy it.", 4, 22, Ships(AllyCorvette, AllyFrigate),
            Ships(EnemyFrigate, EnemyFrigate, EnemyCorvette)) },
        { 4, new LevelInfo(4, "Convoy Escort", "Keep the raiders' corvette pack away from the convoy lane.", 4, 26, Ships(AllyCorvette, AllyFrigate),
            Ships(EnemyCorvette, EnemyCorvette, EnemyCorvette, EnemyCorvette, EnemyFrigate)) },
        { 5, new LevelInfo(5, "Torpedo Run", "A raider destroyer hunts our frigates. Destroyers are now yours too.", 4, 32, Ships(AllyCorvette, AllyFrigate, AllyDestroyer),
            Ships(EnemyDestroyer, EnemyCorvette, EnemyCorvette)) },
        { 6, new LevelInfo(6, "Ambush", "Enemy scouts report our route. Strike their picket before it closes.", 5, 36, Ships(AllyCorvette, AllyFrigate, AllyDestroyer),
            Ships(EnemyDestroyer, EnemyFrigate, EnemyFrigate, EnemyCorvette)) },
        { 7, new LevelInfo(7, "Nebula Hunt", "The raiders hide in a nebula. Use radar and probes to find them.", 5, 40, Ships(AllyCorvette, AllyFrigate, AllyDestroyer),
            Ships(EnemyDestroyer, EnemyDestroyer, EnemyCorvette, EnemyCorvette)) },
        { 8, new LevelInfo(8, "Supply Raid", "Hit the raiders' supply depot and its guard of destroyers.", 5, 44, Ships(AllyCorvette, AllyFrigate, AllyDestroyer),
            Ships(EnemyDestroyer, EnemyDestroyer, EnemyFrigate, EnemyFrigate)) },
        { 9, new LevelInfo(9, "Heavy Metal", "A raider cruiser leads the next wave. Our first cruiser is ready.", 5, 52, Ships(AllyCorvette, AllyFrigate, AllyDestroyer, AllyCruiser),
            Ships(EnemyCruiser, EnemyCorvette, EnemyCorvette, EnemyFrigate)) },
        { 10, new LevelInfo(10, "Gas Giant", "The enemy cruisers fight inside their own gas clouds. Keep your distance.", 6, 58, Ships(AllyCorvette, AllyFrigate, AllyDestroyer, AllyCruiser),
            Ships(EnemyCruiser, EnemyDestroyer, EnemyFrigate, EnemyCorvette)) },
        { 11, new LevelInfo(11, "Counterattack", "Take back the lost outpost from its garrison.", 6, 64, Ships(AllyCorvette, AllyFrigate, AllyDestroyer, AllyCruiser),
            Ships(EnemyCruiser, EnemyDestroyer, EnemyDestroyer, EnemyFrigate, EnemyCorvette)) },
        { 12, new LevelInfo(12, "Mirage", "Enemy cruisers project decoys. Pick the real targets.", 6, 70, Ships(AllyCorvette, AllyFrigate, AllyDestroyer, AllyCruiser),
            Ships(EnemyCruiser, EnemyCruiser, EnemyFrigate, EnemyCorvette, EnemyCorvette)) },
        { 13, new LevelInfo(13, "The Flagship", "A raider battlecruiser has been sighted. Our flagship joins the fleet.", 6, 80, Ships(AllyCorvette, AllyFrigate, AllyDestroyer, AllyCruiser, AllyBattlecruiser),
            Ships(EnemyBattlecruiser, EnemyCorvette, EnemyCorvette, EnemyFrigate)) },
        { 14, new LevelInfo(14, "Iron Wall", "Break the enemy's defensive line of destroyers and cruisers.", 7, 88, Ships(AllyCorvette, AllyFrigate, AllyDestroyer, AllyCruiser, AllyBattlecruiser),
            Ships(EnemyCruiser, EnemyCruiser, EnemyDestroyer, EnemyDestroyer, EnemyFrigate)) },
        { 15, new LevelInfo(15, "Fleet in Being", "The enemy's main fleet moves out. Meet it in open space.", 7, 96, Ships(AllyCorvette, AllyFrigate, AllyDestroyer, AllyCruiser, AllyBattlecruiser),
            Ships(EnemyBattlecruiser, EnemyCruiser, EnemyDestroyer, EnemyFrigate, EnemyCorvette)) },
        { 16, new LevelInfo(16, "Pincer", "Two enemy squadrons close from both flanks.", 7, 104, Ships(AllyCorvette, AllyFrigate, AllyDestroyer, AllyCruiser, AllyBattlecruiser),
            Ships(EnemyCruiser, EnemyCruiser, EnemyDestroyer, EnemyDestroyer, EnemyCorvette, EnemyCorvette)) },
        { 17, new LevelInfo(17, "Blockade", "Break the blockade of the home system.", 8, 112, Ships(AllyCorvette, AllyFrigate, AllyDestroyer, AllyCruiser, AllyBattlecruiser),
            Ships(EnemyBattlecruiser, EnemyCruiser, EnemyCruiser, EnemyDestroyer, EnemyFrigate)) },
        { 18, new LevelInfo(18, "Deep Strike", "Strike at the enemy's forward base behind its lines.", 8, 120, Ships(AllyCorvette, AllyFrigate, AllyDestroyer, AllyCruiser, AllyBattlecruiser),
            Ships(EnemyBattlecruiser, EnemyCruiser, EnemyDestroyer, EnemyDestroyer, EnemyFrigate, EnemyFrigate, EnemyCorvette)) },
        { 19, new LevelInfo(19, "Twin Leviathans", "Two enemy battlecruisers guard the way to the capital.", 8, 130, Ships(AllyCorvette, AllyFrigate, AllyDestroyer, AllyCruiser, AllyBattlecruiser),
            Ships(EnemyBattlecruiser, EnemyBattlecruiser, EnemyDestroyer, EnemyFrigate, EnemyCorvette)) },
        { 20, new LevelInfo(20, "Last Stand", "The enemy throws everything it has left at us. Win the war.", 9, 145, Ships(AllyCorvette, AllyFrigate, AllyDestroyer, AllyCruiser, AllyBattlecruiser),
            Ships(EnemyBattlecruiser, EnemyBattlecruiser, EnemyCruiser, EnemyCruiser, EnemyDestroyer, EnemyFrigate, EnemyCorvette)) },

        { 21, new LevelInfo(1, "Scramble", "Two raider interceptors jump the patrol. Scramble the fighters.", 2, 6, Ships(AllyNewFighter),
            Ships(EnemyNewFighter, EnemyNewFighter)) },
        { 22, new LevelInfo(2, "Eyes in the Dark", "A raider scout shadows the squadron. Shoot it down.", 3, 8, Ships(AllyNewFighter, AllyNewScout),
            Ships(EnemyNewScout, EnemyNewFighter, EnemyNewFighter)) },
        { 23, new LevelInfo(3, "Heavy Hitters", "Raider heavy fighters escort a missile strike.", 3, 9, Ships(AllyNewFighter, AllyNewScout, AllyHeavyFighter),
            Ships(EnemyHeavyFighter, EnemyHeavyFighter, EnemyNewFighter)) },
        { 24, new LevelInfo(4, "Spin Cycle", "The raiders field disc fighters that turn on the spot.", 4, 11, Ships(AllyNewFighter, AllyNewScout, AllyHeavyFighter, AllyRoundFighter),
            Ships(EnemyRoundFighter, EnemyRoundFighter, EnemyNewFighter, EnemyNewScout)) },
        { 25, new LevelInfo(5, "Shield Wall", "Shielded fighters lead the raider wing.", 4, 13, Ships(AllyNewFighter, AllyNewScout, AllyHeavyFighter, AllyRoundFighter, AllyShieldedFighter),
            Ships(EnemyShieldedFighter, EnemyShieldedFighter, EnemyHeavyFighter, EnemyNewFighter)) },
        { 26, new LevelInfo(6, "Furball", "A swarm of raider fighters closes in from everywhere.", 5, 15, Ships(AllyNewFighter, AllyNewScout, AllyHeavyFighter, AllyRoundFighter, AllyShieldedFighter),
            Ships(EnemyNewFighter, EnemyNewFighter, EnemyNewFighter, EnemyRoundFighter, EnemyHeavyFighter, EnemyNewScout)) },
        { 27, new LevelInfo(7, "Ace Squadron", "The raiders' best pilots are out hunting.", 5, 17, Ships(AllyNewFighter, AllyNewScout, AllyHeavyFighter, AllyRoundFighter, AllyShieldedFighter),
            Ships(EnemyHeavyFighter, EnemyHeavyFighter, EnemyShieldedFighter, EnemyRoundFighter, EnemyRoundFighter)) },
        { 28, new LevelInfo(8, "Hammer and Anvil", "Heavy fighters pin you while interceptors strike.", 5, 19, Ships(AllyNewFighter, AllyNewScout, AllyHeavyFighter, AllyRoundFighter, AllyShieldedFighter),
            Ships(EnemyHeavyFighter, EnemyHeavyFighter, EnemyHeavyFighter, EnemyNewFighter, EnemyNewFighter, EnemyNewFighter)) },
        { 29, new LevelInfo(9, "No Escape", "The squadron is surrounded. Fight your way out.", 6, 21, Ships(AllyNewFighter, AllyNewScout, AllyHeavyFighter, AllyRoundFighter, AllyShieldedFighter),
            Ships(EnemyShieldedFighter, EnemyShieldedFighter, EnemyHeavyFighter, EnemyHeavyFighter, EnemyRoundFighter, EnemyNewFighter, EnemyNewScout)) },
        { 30, new LevelInfo(10, "Top Gun", "The raider aces' last wing. Clear the sky.", 6, 24, Ships(AllyNewFighter, AllyNewScout, AllyHeavyFighter, AllyRoundFighter, AllyShieldedFighter),
            Ships(EnemyShieldedFighter, EnemyShieldedFighter, EnemyHeavyFighter, EnemyHeavyFighter, EnemyRoundFighter, EnemyRoundFighter, EnemyNewFighter, EnemyNewScout)) },
    };

    /// <summary>
    /// Returns the shared LevelInfo, so changes to it persist for later lookups. Unknown ids such
    /// as 0 or 31 give null.
    /// </summary>
    public LevelInfo getLevel(int levelId)
    {
        LevelInfo l;
        return levels.TryGetValue(levelId, out l) ? l : null;
    }

    /// <summary>
    /// Public and mutable, and made per instance like the ranks. Ids 0 and 1 match each entry's
    /// position in the list.
    /// </summary>
    public List<CampaignInfo> campaignsList = new List<CampaignInfo>
    {
        new CampaignInfo
        {
            id = 0, name = "The Border War", defaultRank = 0,
            desc = "Raiders from beyond the border strike at our colonies. Lead the fleet from the first skirmish to the last battle of the war.",
            levels = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 }
        },
        new CampaignInfo
        {
            id = 1, name = "Dogfight", defaultRank = 2,
            desc = "Fighter squadrons only: fast ships, short fights, no second chances.",
            levels = new[] { 21, 22, 23, 24, 25, 26, 27, 28, 29, 30 }
        },
    };

    #endregion

    #region Prefabs

    /// <summary>
    /// These prefab fields stay null until BuildPrefabs runs, which getInstance arranges before it
    /// returns.
    /// </summary>
    public GameObject FP_AD_Container;
    public GameObject Expeditions_WarpInHangarShip, Expeditions_HangarUnit, Expeditions_ShipShopUnit;
    public GameObject Expeditions_BattleSetupUnit, Expeditions_BattlePerkUnit;
    public GameObject GunInfoPrefab, DEBUG_TEST_MESH, EcmExplosion, redArrowPrefab, gunArcPrefab;
    public GameObject shipContainerPrefab, shipSlotPrefab;
    public GameObject nebulaPrefab, neutralGasPrefab, neutralMinePrefab;
    public Material GunParticleNpStencil;
    public Sprite postprocessSwitcherOn, postprocessSwitcherOff;

    /// <summary>
    /// Keyed by the int value of PlaneTemplates, the same ids that fleets and expedition saves use.
    /// </summary>
    private readonly Dictionary<int, GameObject> shipPrefabs = new Dictionary<int, GameObject>();

    /// <summary>The prefab of a ship class (also at "prefab/ships/{id}"), or null for no class (e.g. -4).</summary>
    public GameObject GetShipPrefab(int id)
    {
        GameObject g;
        return shipPrefabs.TryGetValue(id, out g) ? g : null;
    }

    /// <summary>
    /// Builds every prefab and reassigns every field. getInstance runs it again after a host reset,
    /// and each rerun overwrites the shipPrefabs entries instead of adding to them.
    /// </summary>
    private void BuildPrefabs()
    {
        GunParticleNpStencil = Resources.Load<Material>("materials/GunParticleNpStencil");
        postprocessSwitcherOn = Resources.Load<Sprite>("gui/postprocess_on");
        postprocessSwitcherOff = Resources.Load<Sprite>("gui/postprocess_off");

        foreach (PlaneTemplates id in System.Enum.GetValues(typeof(PlaneTemplates)))
        {
            // All twenty classes are built, and each is also registered under its numbered path.
            shipPrefabs[(int)id] = Register("prefab/ships/" + (int)id, BuildShip(id));
        }

        // battle objects
        gunArcPrefab = Register("prefab/gunArcPrefab", MeshObject(Asset("gunArcPrefab"), "materials/gunArc"));
        // Kept only in its field; unlike the arc prefab, it is not registered under a path.
        DEBUG_TEST_MESH = MeshObject(Asset("DEBUG_TEST_MESH"), "materials/debug");
        EcmExplosion = Asset("EcmExplosion");
        EcmExplosion.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("effects/ecm_explosion");
        EcmExplosion.SetActive(false);  // the ship shows it on each pulse
        redArrowPrefab = Asset("redArrow");
        redArrowPrefab.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("gui/red_arrow");
        redArrowPrefab.AddComponent<ArrowBeh>();
        redArrowPrefab.AddComponent<CircleCollider2D>();

        // the expedition map's nebula (a trigger: Nebula hides the ships in it) and its neutral gas field and mine
        nebulaPrefab = Asset("nebula");
        nebulaPrefab.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("effects/nebula");
        CircleCollider2D nebulaArea = nebulaPrefab.AddComponent<CircleCollider2D>();
        // A trigger circle of radius 7 in the prefab's local units. As a trigger, it reports
        // overlaps without pushing ships.
        nebulaArea.radius = 7f;
        nebulaArea.isTrigger = true;
        nebulaPrefab.AddComponent<Nebula>();
        // Both map hazards come from NeutralMissle and differ only in sprite name and MissleType.
        neutralGasPrefab = NeutralMissle("gas_field", MissleType.GAS);
        neutralMinePrefab = NeutralMissle("mine", MissleType.MINES);

        // fleet set-up (FleetManager)
        shipContainerPrefab = Register("ships_icons/ship_container", UIAsset("ship_container"));
        AvailableShipHandler ash = shipContainerPrefab.AddComponent<AvailableShipHandler>();
        // The container's own Image is the background, and its child named content holds the ship
        // picture.
        ash.back_img = shipContainerPrefab.AddComponent<Image>();
        ash.content_img = UIImage("content", shipContainerPrefab.transform);
        AddTrigger(shipContainerPrefab, ash.Click);

        shipSlotPrefab = Register("ships_icons/ship_slot", UIAsset("ship_slot"));
        ShipSlotHandler ssh = shipSlotPrefab.AddComponent<ShipSlotHandler>();
        // The slot's picture sits two levels down, slot then back then content. Adding a child
        // ahead of back would shift the GetChild(0) lookups.
        UIImage("content", UIImage("back", shipSlotPrefab.transform).transform);  // GetChild(0) / GetChild(0)
        AddTrigger(shipSlotPrefab, ssh.Click);

        FP_AD_Container = UIAsset("FP_AD_Container");
        FP_AD_Container.AddComponent<Image>();
        // The button must stay the first child and the text the second, the order the GetChild
        // notes record.
        GameObject adButton = UIImage("watch_button", FP_AD_Container.transform).gameObject;  // GetChild(0): the button
        adButton.AddComponent<Button>();
        UIText("label", adButton.transform, "Watch");
        UIText("text", FP_AD_Container.transform, "+20% fleet points");                     // GetChild(1)

        GunInfoPrefab = UIAsset("GunInfo");
        GunInfoController gic = GunInfoPrefab.AddComponent<GunInfoController>();
        gic.gun_img = UIImage("gun_img", GunInfoPrefab.transform);
        gic.mult_text = UIText("mult_text", GunInfoPrefab.transform, string.Empty);

        // expeditions
        Expeditions_WarpInHangarShip = UIAsset("Expeditions_WarpInHangarShip");
        ExpeditionWarpInHangarShip ews = Expeditions_WarpInHangarShip.AddComponent<ExpeditionWarpInHangarShip>();
        ews.BG = Expeditions_WarpInHangarShip.AddComponent<Image>();
        ews.Content = UIImage("content", Expeditions_WarpInHangarShip.transform);
        AddTrigger(Expeditions_WarpInHangarShip, ews.Click);

        Expeditions_HangarUnit = UIAsset("Expeditions_HangarUnit");
        ExpeditionHangarShipAdapter eha = Expeditions_HangarUnit.AddComponent<ExpeditionHangarShipAdapter>();
        eha.back_img = Expeditions_HangarUnit.AddComponent<Image>();
        eha.content_img = UIImage("content", Expeditions_HangarUnit.transform);
        AddTrigger(Expeditions_HangarUnit, eha.Click);

        Expeditions_ShipShopUnit = UIAsset("Expeditions_ShipShopUnit");
        ExpeditionShipForSaleAdapter esa = Expeditions_ShipShopUnit.AddComponent<ExpeditionShipForSaleAdapter>();
        esa.BG = Expeditions_ShipShopUnit.AddComponent<Image>();
        esa.Content = UIImage("content", Expeditions_ShipShopUnit.transform);
        esa.NeededRankImage = UIImage("needed_rank", Expeditions_ShipShopUnit.transform);
        AddTrigger(Expeditions_ShipShopUnit, esa.Click);

        Expeditions_BattleSetupUnit = UIAsset("Expeditions_BattleSetupUnit");
        ExpeditionBattleSetupUnit ebs = Expeditions_BattleSetupUnit.AddComponent<ExpeditionBattleSetupUnit>();
        ebs.ShipImage = UIImage("ship", Expeditions_BattleSetupUnit.transform);
        ebs.MultText = UIText("mult", Expeditions_BattleSetupUnit.transform, string.Empty);
        // No click handler here, so the unit only relays pointer enter and exit; the same holds
        // for the perk unit below.
        AddTrigger(Expeditions_BattleSetupUnit);

        Expeditions_BattlePerkUnit = UIAsset("Expeditions_BattlePerkUnit");
        Expeditions_BattlePerkUnit.AddComponent<Image>();
        Expeditions_BattlePerkUnit.AddComponent<ExpeditionPerkInfo>();
        AddTrigger(Expeditions_BattlePerkUnit);
    }

    /// <summary>
    /// A ship: the EnemySpaceship or FriendlySpaceship on the root, and the children those scripts look up.
    /// </summary>
    private GameObject BuildShip(PlaneTemplates id)
    {
        // Read straight from the table without copying; BuildShip only reads from it.
        PlaneTemplate pt = planes[id];
        bool ally = IsAlly(id);
        // True for enemy fighters as well, since their values 15..19 lie above 10.
        bool fighter = id >= PlaneTemplates.AllyHeavyFighter;
        // Names come from the side and the class, e.g. "friendly_Falcon" or "enemy_Wasp".
        GameObject root = Asset((ally ? "friendly_" : "enemy_") + pt.classname);
        root.tag = ally ? TagsStorage.FRIENDLY_TAG : TagsStorage.ENEMY_TAG;
        root.AddComponent<Rigidbody2D>();   // the body: a collision with the ship gives the root (Asteroid)
        Transform rt = root.transform;

        // An empty mesh with the class material, e.g. "materials/ships/3" for the cruiser.
        // MeshBehaviour gets the root as its self.
        GameObject mesh = MeshObject(Child("mesh", rt), "materials/ships/" + (int)id);
        mesh.AddComponent<MeshBehaviour>().self = root;

        GameObject attackIcon = Child("attack_icon", rt);
        // Placed maxRange along the heading axis (0, -1), so the Falcon's 10 puts it at (0, -10,
        // 0).
        attackIcon.transform.localPosition = new Vector3(0, -pt.maxRange, 0);
        // Only allied ships get the drag handler on this icon.
        if (ally) attackIcon.AddComponent<AttackIconDrag>();

        GameObject damagePanel = Child("damage_panel", rt);
        damagePanel.AddComponent<DamagePanel>();
        // The panel starts hidden, with its text on a child.
        Child("text", damagePanel.transform).AddComponent<Text>();
        damagePanel.SetActive(false);

        GameObject defectPanel = Child("defect_panel", rt);
        defectPanel.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("gui/defect");
        defectPanel.SetActive(false);

        // Only the two engine trails start active; the orange trails, fires and explosions start
        // hidden.
        GameObject[] trails = { Particles("trail_0", rt, 0.3f, 1f, true), Particles("trail_1", rt, -0.3f, 1f, true) };
        GameObject[] orangeTrails = { Particles("orange_trail_0", rt, 0.3f, 1f, false), Particles("orange_trail_1", rt, -0.3f, 1f, false) };
        // Three fires, matched by index with the three HP thresholds below.
        GameObject[] fireObjects = { Particles("fire_0", rt, 0.2f, 0.3f, false), Particles("fire_1", rt, -0.3f, -0.2f, false), Particles("fire_2", rt, 0, 0.6f, false) };
        float[] firePlancs = { 75, 50, 25 };  // % of HP at which each fire starts
        GameObject[] explosionParticles = { Particles("explosion_0", rt, 0, 0, false), Particles("explosion_1", rt, 0.3f, -0.3f, false) };
        // Delays line up by index with the two explosion particles: the second starts 0.4 after
        // the first.
        float[] explosionDelays = { 0f, 0.4f };
        GameObject prewarpParticle = Particles("prewarp", rt, 0, 0, false);

        GameObject missleLaunchPos = Child("missle_launch_pos", rt);
        missleLaunchPos.transform.localPosition = new Vector3(0, -0.5f, 0);

        GameObject shield = Child("shield", rt);
        shield.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("effects/shield");
        shield.SetActive(false);

        GameObject tapArea = Child("tap_area", rt);
        tapArea.AddComponent<CircleCollider2D>().isTrigger = true;   // for taps: only "collider" meets asteroids
        tapArea.AddComponent<ShipTapArea>();

        GameObject colliderObject = Child("collider", rt);
        // Carries the side's tag, so a hit on this child reads as friendly or enemy.
        colliderObject.tag = root.tag;
        colliderObject.AddComponent<CircleCollider2D>();

        GameObject pictogram = Child("pictogram", rt);
        pictogram.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("pictograms/" + (int)id);
        pictogram.SetActive(false);

        GameObject selection = Child("selection", rt);
        selection.AddComponent<SelectionUnit>();
        // Four corner sprites, all hidden at first.
        for (int i = 0; i < 4; i++)
        {
            SpriteRenderer corner = Child("corner_" + i, selection.transform).AddComponent<SpriteRenderer>();
            corner.sprite = Resources.Load<Sprite>("gui/selection_corner");
            corner.enabled = false;
        }

        // Two material variants per class, loaded by id with the _hd and _mobile suffixes.
        Material hd = Resources.Load<Material>("materials/ships/" + (int)id + "_hd");
        Material mobile = Resources.Load<Material>("materials/ships/" + (int)id + "_mobile");
        // the fields that both sides' ship scripts declare alike
        dynamic s = ally ? root.AddComponent<FriendlySpaceship>() : (MonoBehaviour)root.AddComponent<EnemySpaceship>();
        s.planeTemplateId = id;
        s.shipMesh = mesh; s.HDMaterial = hd; s.mobileMaterial = mobile;
        s.attackIcon = attackIcon; s.damagePanel = damagePanel; s.defectPanel = defectPanel;
        s.trails = trails; s.orangeTrails = orangeTrails;
        s.fireObjects = fireObjects; s.firePlancs = firePlancs; s.MissleLaunchPos = missleLaunchPos;
        s.explosionParticles = explosionParticles; s.explosionDelays = explosionDelays;
        s.shield = shield; s.tapArea = tapArea; s.colliderGameObject = colliderObject;
        s.PICTOGRAM = pictogram; s.prewarpParticle = prewarpParticle;
        // Only enemies get pictograms, prewarp and attack priorities set here.
        if (!ally)
        {
            s.ENABLE_PICTOGRAM = true;
            s.PICTOGRAM_ZOOM = true;
            s.enablePrewarp = true;
            s.prewarpFunc = MathFunctions.COS;
            // One chained assignment sets both fields. All fighters, the Wasp (160 hp) and the
            // Mantis (280) get SMALL; the Scorpion (450) gets MEDIUM; the Tarantula (750) and the
            // Leviathan (1300) get HIGH.
            s.ShipPrioType = s.ShipAttackPrio = fighter || pt.hp < 300 ? AttackPrio.SMALL : pt.hp < 600 ? AttackPrio.MEDIUM : AttackPrio.HIGH;
            s.SideForSmall = AttackSide.REAR;
            s.SideForMid = AttackSide.SIDE;
            s.SideForHigh = AttackSide.SIDE;
        }
        return root;
    }

    // A GameObject that is an asset (a prefab: out of the scene, never sent messages).
    private static GameObject Asset(string name)
    {
        return Host.NewPrefab(name);
    }

    private static GameObject UIAsset(string name)
    {
        return Host.NewPrefab(name, true);
    }

    // a map object of no side: it hits the ships of both (MissleBehaviour)
    private static GameObject NeutralMissle(string name, MissleType type)
    {
        // Carries no side tag; the behaviour's NEUTRAL side is what marks it.
        GameObject g = Asset(name);
        g.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("effects/" + name);
        MissleBehaviour m = g.AddComponent<MissleBehaviour>();
        m.side = MissleSide.NEUTRAL;
        m.type = type;
        return g;
    }

    private static GameObject Register(string path, GameObject prefab)
    {
        // Returns the prefab, so the registration can sit inside the assignment to its field.
        Resources.Register(path, prefab);
        return prefab;
    }

    private static GameObject Child(string name, Transform parent)
    {
        GameObject g = new GameObject(name);
        // Passing false keeps the new object's local position, rotation and scale as given,
        // instead of preserving its world placement.
        g.transform.SetParent(parent, false);
        return g;
    }

    private static GameObject MeshObject(GameObject g, string material)
    {
        // Every mesh object starts with its own new, empty Mesh.
        g.AddComponent<MeshFilter>().mesh = new Mesh();
        g.AddComponent<MeshRenderer>().material = Resources.Load<Material>(material);
        return g;
    }

    private static GameObject Particles(string name, Transform parent, float x, float y, bool active)
    {
        GameObject g = Child(name, parent);
        g.transform.localPosition = new Vector3(x, y, 0);
        g.AddComponent<ParticleSystem>();
        g.AddComponent<ParticleSystemRenderer>();
        // Set last, after the components are added, so hidden particles are disabled from the
        // start.
        g.SetActive(active);
        return g;
    }

    private static Image UIImage(string name, Transform parent)
    {
        // Created with a RectTransform up front, since UI elements need one instead of a plain
        // Transform.
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent, false);
        return g.AddComponent<Image>();
    }

    private static Text UIText(string name, Transform parent, string text)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent, false);
        Text t = g.AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The EventTrigger of a list unit, wired as in the scenes: PointerEnter/PointerExit to the unit script's
    /// MouseEnter/MouseLeave, PointerClick to its Click(BaseEventData) where it has one.
    /// </summary>
    public static void AddTrigger(GameObject g, UnityAction<BaseEventData> click = null)
    {
        // Adds a fresh EventTrigger and PointerRelay on each call, so calling it twice on one
        // object gives two of each.
        EventTrigger trigger = g.AddComponent<EventTrigger>();
        PointerRelay relay = g.AddComponent<PointerRelay>();
        AddEntry(trigger, EventTriggerType.PointerEnter, relay.Enter);
        AddEntry(trigger, EventTriggerType.PointerExit, relay.Exit);
        // Without a click handler, the unit reacts only to hover.
        if (click != null)
            AddEntry(trigger, EventTriggerType.PointerClick, click);
    }

    public static void AddEntry(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> call)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        // Appends an entry. Existing entries for the same event stay in place, so all of them
        // fire.
        entry.callback.AddListener(call);
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// Passes an EventTrigger's pointer enter/exit to the MouseEnter/MouseLeave of the scripts beside it (those take no
    /// event data, so the trigger cannot call them directly).
    /// </summary>
    public class PointerRelay : MonoBehaviour
    {
        public void Enter(BaseEventData e)
        {
            // Reaches every script on this GameObject that has a MouseEnter method. With
            // DontRequireReceiver, nothing fails when none does.
            SendMessage("MouseEnter", null, SendMessageOptions.DontRequireReceiver);
        }

        public void Exit(BaseEventData e)
        {
            SendMessage("MouseLeave", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    #endregion

    #region Singleton

    private static Templates instance;

    public static Templates getInstance()
    {
        // The object is created on the first call only, and the static tables are already in place
        // by then.
        if (instance == null)
        {
            // The constructor runs only the instance initializers: ranks, levels, campaigns and
            // the empty prefab map. The prefabs themselves are built next.
            instance = new Templates();
        }
        // UnityEngine.Object's bool test is false both for null and for a destroyed object. This
        // check therefore catches a fresh instance as well as one whose prefabs were destroyed.
        if (!instance.redArrowPrefab)
        {
            // first use, or the host was reset (its objects and registrations are gone)
            instance.BuildPrefabs();
        }
        return instance;
    }

    #endregion
}
