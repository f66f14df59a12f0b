/*
 * Builds and holds the static data for expedition mode: a rank table, a ship catalog split into
 * enemy and ally lists, fifty stages of four battles each, and perk metadata. Load must run in its
 * fixed order. Ranks come before ships because each ExpeditionShip looks up its rank, and ships
 * come before stages because stage setup draws enemy ships from enemy_ships or restores them from
 * it. A stage's battle setups (enemy fleet, perks, description flag) are generated once and
 * written to CloudSavedGames keys. Later loads rebuild them from those keys until ResetStages
 * clears the per-stage flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ExpeditionStorage
{
    public static class ExpeditionPerksSettings
    {
        /// <summary>
        /// Multiplier on the enemy budget when ENEMY_FP_DECREASE is active; the result is rounded
        /// up, so a budget of 45 becomes 32.
        /// </summary>
        public static float ENEMY_FP_DECREASE_COEFF = 0.7f;
        public static float ALLY_FP_INCREASE_COEFF = 1.3f;
        public static float SHIPS_SPEED_BOOST_COEFF = 1.5f;
        public static float SHIPS_DAMAGE_BOOST_COEFF = 1.5f;
        public static float CREDITS_BOOST_COEFF = 0.3f;
        public static float EXP_BOOST_COEFF = 0.3f;
    }

    public static int PLAYERS_FLEET_IN_HANGAR_LIMIT = 50;

    #region Data Classes

    /// <summary>
    /// Catalog entry for one ship template, built once per template in LoadShips and shared by
    /// reference in fleets and lists.
    /// </summary>
    public class ExpeditionShip : IEquatable<ExpeditionShip>, IComparable<ExpeditionShip>
    {
        public readonly Templates.PlaneTemplates ID;
        public readonly Templates.PlaneTemplate Template;
        public readonly GameObject Prefab;
        /// <summary>
        /// Stays ENEMY when the prefab is missing or carries neither spaceship component, so such
        /// ships land in enemy_ships.
        /// </summary>
        public readonly MissleSide Side = MissleSide.ENEMY;
        public readonly Sprite Icon;
        public readonly int Cost;
        public readonly ExpeditionRank Rank;
        public string ShipName = string.Empty;

        public ExpeditionShip(int id_i) : this((Templates.PlaneTemplates)id_i) { }

        /// <summary>
        /// The template, prefab, icon and rank are all looked up here, so Templates and the rank
        /// table must already be loaded.
        /// </summary>
        public ExpeditionShip(Templates.PlaneTemplates ID)
	    {
            this.ID = ID;
            Template = Templates.getInstance().getPlaneTemplate(ID);
            Prefab = Templates.getInstance().GetShipPrefab((int)ID);
            // Icons are loaded by numeric template id, for example "ships_icons/7" for id 7.
            Icon = Resources.Load<Sprite>(ship_icons_path_prefix + (int)ID);
            Rank = getRank(Template.Expedition_Rank);
            Cost = Template.Expedition_Cost;

            if (Prefab == null)
            {
                Debug.LogWarning(@"Templates: Prefab for ID " + ID + " is NULL!!!");
                return;
            }
            // The enemy component is checked first, so a prefab carrying both components counts as
            // ENEMY.
            if (Prefab.GetComponent<EnemySpaceship>() != null)
            {
                Side = MissleSide.ENEMY;
                return;
            }
            if (Prefab.GetComponent<FriendlySpaceship>() != null)
            {
                Side = MissleSide.FRIENDLY;
                return;
            }
	    }

        /// <summary>
        /// Descending comparison by campaign cost, unlike CompareTo, which sorts ascending.
        /// </summary>
        public static int FPComparsion(ExpeditionShip a, ExpeditionShip b)
        {
            if(a.CampCost > b.CampCost)
                return -1;
            if (a.CampCost < b.CampCost)
                return 1;
            return 0;
        }

        /// <summary>
        /// Campaign fleet-point cost, used by GenerateFleet against the budget; it is 0 when no
        /// template was found.
        /// </summary>
        public int CampCost
        {
            get
            {
                if (Template == null)
                    return 0;
                return Template.campaignCost;
            }
        }

        /// <summary>
        /// Reference equality: two entries match only if they are the same catalog object, which
        /// getShip returns for saved fleets.
        /// </summary>
        public bool Equals(ExpeditionShip other)
        {
            return this == other;
        }

        /// <summary>
        /// The order depends on the current screen. On WARP_IN ships sort ascending by CampCost;
        /// elsewhere they sort ascending by rank ID, with ties broken by Cost. Sorts of ally_ships
        /// therefore come out differently depending on when they run.
        /// </summary>
        public int CompareTo(ExpeditionShip other)
        {
            if (ExpeditionScreenManager.CurrentScreen == ExpeditionCurrentScreen.WARP_IN)
            {
                if (other.CampCost > CampCost)
                    return -1;
                if (other.CampCost < CampCost)
                    return 1;
                return 0;
            }
            else
            {
                if (other.Rank.ID > Rank.ID)
                    return -1;
                if (other.Rank.ID < Rank.ID)
                    return 1;
                if (other.Cost > Cost)
                    return -1;
                if (other.Cost < Cost)
                    return 1;
                return 0;
            }
        }
    }

    /// <summary>
    /// One battle of a stage: its enemy fleet, up to two perks, whether it is the grind battle, and
    /// whether its description is shown.
    /// </summary>
    public class ExpeditionBattleSetup
    {
        public readonly List<ExpeditionShip> EnemyFleet;
        /// <summary>
        /// Battle index 3 is the grind battle in every stage.
        /// </summary>
        public readonly bool IsGrind;
        public readonly bool IsDescVisible = true;

        public readonly PerksIDs[] Perks = new PerksIDs[2];
        public readonly int PerksCount;

        /// <summary>
        /// Generates a fresh battle and writes its perks, fleet ids and description flag to the
        /// save under keys built from stage and battle. The enemy budget is cut by
        /// ENEMY_FP_DECREASE before the fleet is generated.
        /// </summary>
        public ExpeditionBattleSetup(int FP, int maxShips, int stage, int battle)
		{
            IsGrind = battle == 3;

            // 50% - нет перков
            // 37% - 1 перк
            // 13% - 2 перка
            int chances = UnityEngine.Random.Range(0, 101);
            // Range(0, 101) yields 0 to 100, so 51 of 101 values give no perk, 51 to 87 (37
            // values) give one perk, and 88 to 100 (13 values) give two.
            if (chances <= 50)
            {
                PerksCount = 0;
                Perks[0] = PerksIDs.NONE;
                Perks[1] = PerksIDs.NONE;
            }
            else if (chances > 50 && chances <= 87)
            {
                PerksCount = 1;
                // Range(0, 6) yields 0 to 5, which covers every perk except NONE.
                Perks[0] = (PerksIDs)UnityEngine.Random.Range(0, 6);
                Perks[1] = PerksIDs.NONE;
            }
            else
            {
                List<PerksIDs> lst = new List<PerksIDs>();
                lst.Add(PerksIDs.SHIP_SPEED_BOOST);
                lst.Add(PerksIDs.SHIP_DAMAGE_BOOST);
                lst.Add(PerksIDs.CREDITS_BOOST);
                lst.Add(PerksIDs.ALLY_FP_INCREASE);
                lst.Add(PerksIDs.ENEMY_FP_DECREASE);
                lst.Add(PerksIDs.EXP_BOOST);

                PerksCount = 2;
                Perks[0] = lst[UnityEngine.Random.Range(0, lst.Count)];
                // Removing the first pick means the second perk always differs from the first.
                lst.Remove(Perks[0]);
                Perks[1] = lst[UnityEngine.Random.Range(0, lst.Count)];
            }

            // NONE is stored as -1, which is also the default the loading constructor uses when
            // the key is absent.
            CloudSavedGames.getInstance().SetInt("expeditions_battlePerks_stage" + stage + '_' + battle + "_0", (int)Perks[0]);
            CloudSavedGames.getInstance().SetInt("expeditions_battlePerks_stage" + stage + '_' + battle + "_1", (int)Perks[1]);
            
            // Example: FP 45 with ENEMY_FP_DECREASE gives CeilToInt(45 * 0.7) = 32; without the
            // perk the budget stays 45.
            EnemyFleet = GenerateFleet(HavePerk(PerksIDs.ENEMY_FP_DECREASE) ? 
                Mathf.CeilToInt(FP * ExpeditionPerksSettings.ENEMY_FP_DECREASE_COEFF) : 
                FP, 
                maxShips);
            int i = 0;
            // Ship ids are saved in fleet order under indexes 0, 1, 2 and so on; the loader reads
            // up to 15 slots and stops at the first -1.
            foreach (var ship in EnemyFleet)
            {
                CloudSavedGames.getInstance().SetInt("expeditions_fleet_stage" + stage + '_' + battle + '_' + i, (int)ship.ID);
                ++i;
            }
            for (int j = i; j < 15; ++j)
            {
                CloudSavedGames.getInstance().SetInt("expeditions_fleet_stage" + stage + '_' + battle + '_' + i, -1);
            }

            // Values 16 to 100 (85 of 101) show the description; 0 to 15 hide it.
            if (UnityEngine.Random.Range(0, 101) > 15)
            {
                CloudSavedGames.getInstance().SetInt("expeditions_allowDesc_stage" + stage + '_' + battle, 1);
                IsDescVisible = true;
            }
            else
            {
                CloudSavedGames.getInstance().SetInt("expeditions_allowDesc_stage" + stage + '_' + battle, 0);
                IsDescVisible = false;
            }
		}

        /// <summary>
        /// Restores a battle from the save. The fleet list comes from the caller, while perks and
        /// the description flag are read back; a missing description key counts as visible.
        /// </summary>
        public ExpeditionBattleSetup(List<ExpeditionShip> lst, int stage, int battle)
        {
            EnemyFleet = lst;
            IsDescVisible = CloudSavedGames.getInstance().GetInt("expeditions_allowDesc_stage" + stage + '_' + battle, 1) == 1;
            IsGrind = battle == 3;
            PerksCount = 0;
            Perks[0] = (PerksIDs)CloudSavedGames.getInstance().GetInt("expeditions_battlePerks_stage" + stage + '_' + battle + "_0", -1);
            Perks[1] = (PerksIDs)CloudSavedGames.getInstance().GetInt("expeditions_battlePerks_stage" + stage + '_' + battle + "_1", -1);
            // PerksCount counts the non-NONE slots, so two saved perks give a count of 2.
            if(Perks[0] != PerksIDs.NONE)
                ++PerksCount;
            if (Perks[1] != PerksIDs.NONE)
                ++PerksCount;
        }

        /// <summary>
        /// With one perk, only slot 0 is checked, matching how the generating constructor fills the
        /// slots.
        /// </summary>
        public bool HavePerk(PerksIDs id)
        {
            if (PerksCount == 0)
                return false;
            if (PerksCount == 1)
                return Perks[0] == id;
            return Perks[0] == id || Perks[1] == id;
        }
    }

    public enum PerksIDs
    {
        NONE = -1,
        CREDITS_BOOST = 0,
        SHIP_SPEED_BOOST = 1,
        SHIP_DAMAGE_BOOST = 2,
        ALLY_FP_INCREASE = 3,
        ENEMY_FP_DECREASE = 4,
        EXP_BOOST = 5,
    }

    /// <summary>
    /// Perk icons and display text, keyed by PerksIDs.
    /// </summary>
    public static class Perks
    {
        private static Sprite[] perksSprites;
        public static void LoadPerks()
        {
            // One slot per non-NONE value: 7 enum values minus NONE gives 6, indexed directly by
            // the values 0 to 5.
            perksSprites = new Sprite[Enum.GetValues(typeof(PerksIDs)).Length - 1];
            foreach (PerksIDs i in Enum.GetValues(typeof(PerksIDs)))
            {
                if (i == PerksIDs.NONE)
                    continue;
                perksSprites[(int)i] = Resources.Load<Sprite>("perks_icons/" + (int)i);
            }
        }

        /// <summary>
        /// The id must be a non-NONE perk, since the value itself is the array index, and LoadPerks
        /// must have run.
        /// </summary>
        public static Sprite GetSprite(PerksIDs id)
        {
            return perksSprites[(int)id];
        }

        /// <summary>
        /// Returns null for NONE or any unlisted value, as GetDesc does too.
        /// </summary>
        public static string GetName(PerksIDs id)
        {
            switch (id)
            {
                case PerksIDs.CREDITS_BOOST: return "Hidden stash.";
                case PerksIDs.SHIP_SPEED_BOOST: return "Accelerated particles field.";
                case PerksIDs.SHIP_DAMAGE_BOOST: return "High-energy field.";
                case PerksIDs.ALLY_FP_INCREASE: return "Corporation base.";
                case PerksIDs.ENEMY_FP_DECREASE: return "Tough enemy logistics.";
                case PerksIDs.EXP_BOOST: return "Ready to learn.";
                default: return null;
            }
        }

        public static string GetDesc(PerksIDs id)
        {
            switch (id)
            {
                case PerksIDs.CREDITS_BOOST: return "You get bonus Credits for winning this battle.";
                case PerksIDs.SHIP_SPEED_BOOST: return "All ships are faster during this battle.";
                case PerksIDs.SHIP_DAMAGE_BOOST: return "All weapons affect more damage during this battle.";
                case PerksIDs.ALLY_FP_INCREASE: return "You have more Fleet Points for this battle.";
                case PerksIDs.ENEMY_FP_DECREASE: return "Enemy has fewer Fleet Points for this battle.";
                case PerksIDs.EXP_BOOST: return "You get bonus Experience for winning this battle.";
                default: return null;
            }
        }
    }

    /// <summary>
    /// One expedition stage with its four battles; battles 0 to 3 get 0.8, 1.0, 1.2 and 0.6 of the
    /// stage's fleet points.
    /// </summary>
    public class ExpeditionStage
    {
        public readonly int ID;
        public readonly int FleetPoints;
        public readonly int MaxShipsCount;
        public readonly List<ExpeditionBattleSetup> BattleSetup;

        public ExpeditionStage(int ID, int FleetPoints, int MaxShipsCount)
		{
            this.ID = ID;
            this.FleetPoints = FleetPoints;
            this.MaxShipsCount = MaxShipsCount;

            // The haveSetup flag decides between generating and saving new battles or rebuilding
            // saved ones; ResetStages sets it back to 0.
            if (CloudSavedGames.getInstance().GetInt("expeditions_stage" + ID + "_haveSetup", 0) == 0)
            {
                // Генерим сетап
                BattleSetup = new List<ExpeditionBattleSetup>();
                // Example for stage 2 (45 FP): the four budgets are 36, 45, 54 and 27 after
                // truncation to int.
                BattleSetup.Add(new ExpeditionBattleSetup((int)(FleetPoints * 0.8f), MaxShipsCount, ID, 0));
                BattleSetup.Add(new ExpeditionBattleSetup((int)(FleetPoints * 1f), MaxShipsCount, ID, 1));
                BattleSetup.Add(new ExpeditionBattleSetup((int)(FleetPoints * 1.2f), MaxShipsCount, ID, 2));
                BattleSetup.Add(new ExpeditionBattleSetup((int)(FleetPoints * 0.6f), MaxShipsCount, ID, 3));
                
                // The flag is set only after all four battles have written their keys.
                CloudSavedGames.getInstance().SetInt("expeditions_stage" + ID + "_haveSetup", 1);
            }
            else
            {
                // Грузим сетап из сохранений
                BattleSetup = new List<ExpeditionBattleSetup>();

                // Rebuilds each battle's fleet by reading saved ship ids up to 15 per battle,
                // stopping at the first -1 slot.
                int temp = 0;
                for (int i = 0; i < 4; ++i)
                {
                    temp_list = new List<ExpeditionShip>();
                    for (int j = 0; j < 15; ++j)
                    {
                        temp = CloudSavedGames.getInstance().GetInt("expeditions_fleet_stage" + ID + '_' + i + '_' + j, -1);
                        if (temp != -1)
                        {
                            // getShip searches enemy_ships, so LoadShips must run before stages
                            // are built; it returns null when no ship has that id.
                            temp_list.Add(getShip(temp, MissleSide.ENEMY));
                        }
                        else
                        {
                            break;
                        }
                    }
                    BattleSetup.Add(new ExpeditionBattleSetup(temp_list, ID, i));
                }
            }
        }

        /// <summary>
        /// Scratch list, replaced with a new list for each battle, so each setup keeps its own
        /// fleet list.
        /// </summary>
        private List<ExpeditionShip> temp_list;

        /// <summary>
        /// Rebuilds only the grind battle with a new fleet, new perks and a new description flag,
        /// overwriting its saved keys; battles 0 to 2 are unchanged.
        /// </summary>
        public void RegenerateGrindBattle()
        {
            if (BattleSetup != null && BattleSetup.Count == 4)
            {
                BattleSetup[3] = new ExpeditionBattleSetup((int)(FleetPoints * 0.6f), MaxShipsCount, ID, 3);
            }
        }

    }

    /// <summary>
    /// Rank entry with its XP threshold and its fleet-point allowance FP; ID matches its index in
    /// the rank table.
    /// </summary>
    public class ExpeditionRank
    {
        public readonly int ID;
        public readonly Sprite Img;
        public readonly string Name;
        public readonly int XP;
        public readonly int FP = 100;

        public ExpeditionRank(string name, string img_path, int xp, int ID, int FP)
        {
            Name = name;
            Img = Resources.Load<Sprite>(img_prefix + img_path);
            XP = xp;
            this.ID = ID;
            this.FP = FP;
        }

    }

    #endregion

    #region Static Class

    /// <summary>
    /// Shared scratch references used by LoadShips and GenerateFleet.
    /// </summary>
    private static ExpeditionShip ship_temp;
    private static List<ExpeditionShip> generate_av_ships;
    private static ExpeditionStage[] stages;
	private static ExpeditionRank[] ranks;
	public static List<ExpeditionShip> enemy_ships;
	public static List<ExpeditionShip> ally_ships;
    private const string ship_icons_path_prefix = "ships_icons/";
    private const string img_prefix = "gui/skinsLow/img/ranks/";

    #endregion

    #region Loading Functions

    /// <summary>
    /// Order matters: ships need ranks, stages need enemy_ships, and the perk icons are
    /// independent.
    /// </summary>
    public static void Load()
    {
		LoadRanks();
		LoadShips();
		LoadStages();
		ExpeditionStorage.Perks.LoadPerks();
    }

	static void LoadRanks()
	{
		// XP thresholds rise from 0 to 225000 and FP allowances from 25 to 5000 across the 13
		// ranks.
		ranks = new ExpeditionRank[13];
		ranks[0] = new ExpeditionRank("Ensign", 
		                              "zvania_C_0",
		                              0, 0, 25);
		ranks[1] = new ExpeditionRank("Lieutenant Junior Grade", 
		                              "zvania_C_1",
		                              300, 1, 40);
		ranks[2] = new ExpeditionRank("Lieutenant", 
		                              "zvania_C_2",
		                              1000, 2, 60);
		ranks[3] = new ExpeditionRank("Lieutenant Senior Grade", 
		                              "zvania_C_2_new",
		                              3000, 3, 100);
		ranks[4] = new ExpeditionRank("Lieutenant Commander", 
		                              "zvania_C_3",
		                              5000, 4, 200);
		ranks[5] = new ExpeditionRank("Commander", 
		                              "zvania_C_4",
		                              10000, 5, 325);
		ranks[6] = new ExpeditionRank("Captain", 
		                              "zvania_C_5",
		                              20000, 6, 450);
		ranks[7] = new ExpeditionRank("Rear Admiral Lower Half", 
		                              "zvania_C_5_new",
		                              30000, 7, 600);
		ranks[8] = new ExpeditionRank("Rear Admiral Upper Half", 
		                              "zvania_C_6",
		                              50000, 8, 800);
		ranks[9] = new ExpeditionRank("Vice Admiral", 
		                              "zvania_C_6_new",
		                              75000, 9, 1100);
		ranks[10] = new ExpeditionRank("Admiral", 
		                              "zvania_C_7",
		                              100000, 10, 1700);
		ranks[11] = new ExpeditionRank("Fleet Admiral", 
		                              "zvania_C_8_new",
		                              150000, 11, 2500);
        ranks[12] = new ExpeditionRank("Grand Admiral",
                                      "zvania_C_9",
                                      225000, 12, 5000);
	}

	static void LoadStages()
	{
		// Each stage constructor either generates battles and saves them or reloads them, so this
		// step reads or writes the save for all 50 stages.
		stages = new ExpeditionStage[50];

        stages[0] = new ExpeditionStage(0, 20, 6);
        stages[1] = new ExpeditionStage(1, 30, 6);
        stages[2] = new ExpeditionStage(2, 45, 7);
        stages[3] = new ExpeditionStage(3, 50, 8);
        stages[4] = new ExpeditionStage(4, 60, 9);

        stages[5] = new ExpeditionStage(5, 80, 9);
        stages[6] = new ExpeditionStage(6, 100, 9);
        stages[7] = new ExpeditionStage(7, 150, 9);
        stages[8] = new ExpeditionStage(8, 200, 9);
        stages[9] = new ExpeditionStage(9, 250, 9);

        stages[10] = new ExpeditionStage(10, 300, 9);
        stages[11] = new ExpeditionStage(11, 350, 9);
        stages[12] = new ExpeditionStage(12, 400, 9);
        stages[13] = new ExpeditionStage(13, 500, 9);
        stages[14] = new ExpeditionStage(14, 600, 9);

        stages[15] = new ExpeditionStage(15, 700, 9);
        stages[16] = new ExpeditionStage(16, 800, 9);
        stages[17] = new ExpeditionStage(17, 900, 9);
        stages[18] = new ExpeditionStage(18, 1000, 10);
        stages[19] = new ExpeditionStage(19, 1150, 10);

        stages[20] = new ExpeditionStage(20, 1300, 10);
        stages[21] = new ExpeditionStage(21, 1450, 11);
        stages[22] = new ExpeditionStage(22, 1600, 11);
        stages[23] = new ExpeditionStage(23, 1800, 11);
        stages[24] = new ExpeditionStage(24, 2000, 11);

        stages[25] = new ExpeditionStage(25, 2200, 11);
        stages[26] = new ExpeditionStage(26, 2400, 12);
        stages[27] = new ExpeditionStage(27, 2500, 12);
        stages[28] = new ExpeditionStage(28, 2600, 12);
        stages[29] = new ExpeditionStage(29, 2800, 12);

        stages[30] = new ExpeditionStage(30, 3000, 12);
        stages[31] = new ExpeditionStage(31, 3200, 13);
        stages[32] = new ExpeditionStage(32, 3400, 13);
        stages[33] = new ExpeditionStage(33, 3600, 13);
        stages[34] = new ExpeditionStage(34, 3800, 13);

        stages[35] = new ExpeditionStage(35, 4000, 14);
        stages[36] = new ExpeditionStage(36, 4100, 14);
        stages[37] = new ExpeditionStage(37, 4150, 14);
        stages[38] = new ExpeditionStage(38, 4250, 14);
        stages[39] = new ExpeditionStage(39, 4300, 14);

        stages[40] = new ExpeditionStage(40, 4500, 14);
        stages[41] = new ExpeditionStage(41, 4600, 14);
        stages[42] = new ExpeditionStage(42, 4650, 14);
        stages[43] = new ExpeditionStage(43, 4700, 14);
        stages[44] = new ExpeditionStage(44, 4750, 14);

        stages[45] = new ExpeditionStage(45, 5000, 15);
        stages[46] = new ExpeditionStage(46, 5000, 15);
        stages[47] = new ExpeditionStage(47, 5000, 15);
        stages[48] = new ExpeditionStage(48, 5000, 15);

        stages[49] = new ExpeditionStage(49, 6000, 15);
	}

    /// <summary>
    /// Clears every stage's haveSetup flag and rebuilds, so all stages get newly generated battles
    /// that overwrite their saved fleets and perks.
    /// </summary>
    public static void ResetStages()
    {
        for (int i = 0; i < stages.Length; ++i)
        {
            CloudSavedGames.getInstance().SetInt("expeditions_stage" + i + "_haveSetup", 0);
        }
        LoadStages();
    }

    /// <summary>
    /// Templates skipped entirely by LoadShips, so they appear in neither list and getShip cannot
    /// find them.
    /// </summary>
    private static Templates.PlaneTemplates[] ShipsIgnoreList = new Templates.PlaneTemplates[]
    {
        Templates.PlaneTemplates.AllyHeavyFighter,
        Templates.PlaneTemplates.AllyNewFighter,
        Templates.PlaneTemplates.AllyNewScout,
        Templates.PlaneTemplates.AllyRoundFighter,
        Templates.PlaneTemplates.AllyShieldedFighter,
        Templates.PlaneTemplates.EnemyHeavyFighter,
        Templates.PlaneTemplates.EnemyNewFighter,
        Templates.PlaneTemplates.EnemyNewScout,
        Templates.PlaneTemplates.EnemyRoundFighter,
        Templates.PlaneTemplates.EnemyShieldedFighter,
    };

    private static bool inIgnoreList(Templates.PlaneTemplates id)
    {
        if (ShipsIgnoreList.Length <= 0)
            return false;
        foreach (Templates.PlaneTemplates ship_id in ShipsIgnoreList)
        {
            if (id == ship_id)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Smallest ally Cost. It reads element 0 first, so ally_ships must contain at least one ship.
    /// </summary>
    public static int MinCost()
    {
        int c = ally_ships[0].Cost;
        foreach (var ship in ally_ships)
        {
            c = Math.Min(c, ship.Cost);
        }
        return c;
    }

    /// <summary>
    /// Creates one catalog entry per template that is not ignored and files it by side.
    /// </summary>
    static void LoadShips()
	{
		ally_ships = new List<ExpeditionShip>();
		enemy_ships = new List<ExpeditionShip>();
		foreach(Templates.PlaneTemplates PID in Enum.GetValues(typeof(Templates.PlaneTemplates)))
		{
            if (inIgnoreList(PID))
                continue;
			ship_temp = new ExpeditionShip(PID);
			switch(ship_temp.Side)
			{
            case MissleSide.ENEMY:
				enemy_ships.Add(ship_temp);
				break;
            case MissleSide.FRIENDLY:
				ally_ships.Add(ship_temp);
				break;
			}
		}

        // Uses ExpeditionShip.CompareTo, so the order depends on the screen current at load time.
        ally_ships.Sort();
	}

    /// <summary>
    /// Running totals for the fleet being generated, reset at the start of each call.
    /// </summary>
    private static int generate_currentFleetPoints = 0;
    private static int generate_currentFleetCount = 0;

    /// <summary>
    /// Repeatedly picks a random enemy ship whose CampCost fits the remaining budget until the
    /// budget is reached, maxShips ships are picked, or nothing fits. The total never exceeds
    /// FleetPoints. Example: a budget of 10 with ships costing 4 and 7 — after a 7 only the 3
    /// points left remain, so neither fits and the fleet stops at one ship.
    /// </summary>
    private static List<ExpeditionShip> GenerateFleet(int FleetPoints, int maxShips)
    {
        List<ExpeditionShip> fleet = new List<ExpeditionShip>();
        generate_currentFleetCount = 0;
        generate_currentFleetPoints = 0;
        while(generate_currentFleetPoints < FleetPoints && generate_currentFleetCount < maxShips)
        {
            if (generate_av_ships == null)
            {
                generate_av_ships = new List<ExpeditionShip>();
            }
            else
            {
                generate_av_ships.Clear();
            }
            // The candidate list is rebuilt every pick because the remaining budget shrinks.
            foreach (var ship in enemy_ships)
            {
                if (FleetPoints - generate_currentFleetPoints >= ship.CampCost)
                    generate_av_ships.Add(ship);
            }

            // Ends early when even the cheapest enemy exceeds the remaining points.
            if (generate_av_ships.Count == 0)
                break;

            ship_temp = generate_av_ships[UnityEngine.Random.Range(0, generate_av_ships.Count)];
            fleet.Add(ship_temp);
            ++generate_currentFleetCount;
            generate_currentFleetPoints += ship_temp.CampCost;
        }
        return fleet;
    }

	#endregion

	/// <summary>
	/// Stage ids run from 0 to 49 and index the array directly.
	/// </summary>
	public static ExpeditionStage getStage(int id)
	{
		return stages[id];
	}

    public static bool IsLastStage(int id)
    {
        return id == stages.Length - 1;
    }

    public static ExpeditionRank getRank(int id)
	{
		return ranks[id];
	}

    public static bool IsLastRank(int id)
    {
        return id == ranks.Length - 1;
    }

	/// <summary>
	/// Linear search of the list for the given side; the first match is returned, otherwise null.
	/// </summary>
	public static ExpeditionShip getShip(int id, MissleSide side)
	{
        if (side == MissleSide.ENEMY)
        {
            foreach (var ship in enemy_ships)
            {
                if ((int)ship.ID == id)
                    return ship;
            }
        }
        else
        {
            foreach (var ship in ally_ships)
            {
                if ((int)ship.ID == id)
                    return ship;
            }
        }
		return null;
	}

	/// <summary>
	/// Class names of ally ships whose rank matches, joined with ", ". For example, "A, B, " is
	/// trimmed to "A, B", and no match gives an empty string.
	/// </summary>
	public static string GetUnlockedShipsString(int rankId)
	{
        string result = string.Empty;
        foreach (var ship in ally_ships)
        {
            if (ship.Rank.ID == rankId)
                result += ship.Template.classname + ", ";
        }
        if (result.Length == 0)
            return string.Empty;
        return result.Substring(0, result.Length - 2);  // last 2 symbols is ", "
	}

    /// <summary>
    /// Example: for rank 3, the FP of rank 2 (60) is below its own (100), so the result is true;
    /// rank 0 has no predecessor and returns false.
    /// </summary>
    public static bool IsFPIncreased(int rankId)
    {
        if (rankId == 0)
            return false;
        return ranks[rankId - 1].FP < ranks[rankId].FP;
    }
}
