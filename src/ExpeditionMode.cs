/*
 * Keeps expedition progress (rank, XP, credits, stage and hangar ships) in cached fields that
 * mirror keys in CloudSavedGames. A single lazily created instance loads ExpeditionStorage, reads
 * the four counters and then rebuilds the hangar list when it is built. Every change writes the
 * cloud value first and then reads it back into the cached field, so the fields follow what is
 * stored. The fleet power limit is derived from the current rank's FP, an ad multiplier, an ally
 * perk from the active battle setup and a flat bonus.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class that hold Expedition mode logic
/// </summary>
public class ExpeditionMode
{

    /// <summary>
    /// Starting credits, used both as the fallback when the money key is missing and as the value
    /// written on reset.
    /// </summary>
    public static readonly int MONEY_DEFAULT = 60000;
    /// <summary>
    /// Multiplier on the rank FP while AdWatched is true, e.g. FP 100 becomes 120.
    /// </summary>
    public static readonly float ADS_COEFF =  1.2f;

    /// <summary>
    /// Class that contain Expedition static data
    /// </summary>
    public static class ExpeditionStaticData
    {
        public static bool StageCleared = false;
        /// <summary>
        /// When null there is no active setup, and PlayerFpLimit uses the base formula with no
        /// perk.
        /// </summary>
        public static ExpeditionStorage.ExpeditionBattleSetup CurrentSetup = null;
    }
    

    /// <summary>
    /// Singleton pattern.
    /// </summary>
    
    static ExpeditionMode instance;
    /// <summary>
    /// Additional player fp limit value ( for coalition or something )
    /// </summary>
    public int PlayerFpLimitBonus = 0;

    public bool AdWatched = false;
    
    #region Variables

    /// <summary>
    /// Scratch value for LoadPlayersFleet; -1 marks an empty hangar slot.
    /// </summary>
    int player_ship_id_temp = -1;

    private int _currentBattleNum = 0;

    public ExpeditionStorage.ExpeditionShip[] PlayerFleetSetup;
       

    #endregion
    #region Basic methods

    /// <summary>
    /// Only Instance calls this, so the load runs once, on first access.
    /// </summary>
    private ExpeditionMode() {

        LoadAllData();

    }
    /// <summary>
    /// Instance
    /// </summary>
    public static ExpeditionMode Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ExpeditionMode();
            }
			return instance;
        }
    }

    #endregion
    #region Metods

    /// <summary>
    /// Return player FP limit with rank FP limit + bonus
    /// </summary>
    public int PlayerFpLimit
    {
        get
        {
            // Base formula, e.g. FP 100 with an ad gives round(100 * 1.2f) = 120, plus a bonus of 5 gives
            // 125.
            if(ExpeditionStaticData.CurrentSetup == null)
            { 
                return Mathf.RoundToInt(AdWatched ? CurrentRank.FP * ADS_COEFF : CurrentRank.FP) + PlayerFpLimitBonus;
            }

            if (ExpeditionStaticData.CurrentSetup.PerksCount == 0)
            {
                return Mathf.RoundToInt(AdWatched ? CurrentRank.FP * ADS_COEFF : CurrentRank.FP) + PlayerFpLimitBonus;
            }
            else if (ExpeditionStaticData.CurrentSetup.PerksCount == 1 && ExpeditionStaticData.CurrentSetup.Perks[0] == ExpeditionStorage.PerksIDs.ALLY_FP_INCREASE)
            {
                return Mathf.CeilToInt(Mathf.RoundToInt(AdWatched ? CurrentRank.FP * ADS_COEFF : CurrentRank.FP) * ExpeditionStorage.ExpeditionPerksSettings.ALLY_FP_INCREASE_COEFF) + PlayerFpLimitBonus;
            }
            else if(ExpeditionStaticData.CurrentSetup.PerksCount == 2)
            {
                if (ExpeditionStaticData.CurrentSetup.Perks[0] == ExpeditionStorage.PerksIDs.ALLY_FP_INCREASE ||
                    ExpeditionStaticData.CurrentSetup.Perks[1] == ExpeditionStorage.PerksIDs.ALLY_FP_INCREASE)
                {
                    return Mathf.CeilToInt(Mathf.RoundToInt(AdWatched ? CurrentRank.FP * ADS_COEFF : CurrentRank.FP) * ExpeditionStorage.ExpeditionPerksSettings.ALLY_FP_INCREASE_COEFF) + PlayerFpLimitBonus;
                }
            }

            // Reached for any other perk mix, such as two perks without the ally perk or more than
            // two perks.
            return Mathf.RoundToInt(AdWatched ? CurrentRank.FP * ADS_COEFF : CurrentRank.FP) + PlayerFpLimitBonus;            
        }
    }

    public int currentBattleNum
    {
        get
        {
            return _currentBattleNum;
        }

        set
        {
            _currentBattleNum = value;
        }
    }

    /// <summary>
    /// Load main mode data
    /// </summary>
    void LoadAllData() {

        // Storage is loaded first, then the counters are cached, then the hangar list is rebuilt
        // from the saved slots.
        ExpeditionStorage.Load();
        UpdateData();
        LoadPlayersFleet();

    }

    /// <summary>
    /// Use only on cheat menu for raw cache data update
    /// </summary>    
    public void CHEAT_UpdateData() {

        UpdateData();

    }

    void UpdateData() {

        // Missing keys give rank 0, XP 0, stage 0 and MONEY_DEFAULT credits.
        currentRank = CloudSavedGames.getInstance().GetInt("expeditions_rank", 0);
        currentXP = CloudSavedGames.getInstance().GetInt("expeditions_currentXP", 0);
        currentMoney = CloudSavedGames.getInstance().GetInt("expeditions_currentMoney", MONEY_DEFAULT);
        currentStage = CloudSavedGames.getInstance().GetInt("expeditions_currentStage", 0);
    }

    

    /// <summary>
    /// Delete all expeditions data and reset nessesery
    /// </summary>
    public void ResetExpeditionsData() {

        // Only the four counters and the stages are reset; the hangar slot keys and the in-memory
        // fleet list are left as they are.
        CloudSavedGames.getInstance().SetInt("expeditions_rank", 0);
        CloudSavedGames.getInstance().SetInt("expeditions_currentXP", 0);
        CloudSavedGames.getInstance().SetInt("expeditions_currentMoney", MONEY_DEFAULT);
        CloudSavedGames.getInstance().SetInt("expeditions_currentStage", 0);

        ExpeditionStorage.ResetStages();

        UpdateData();

    }

    /// <summary>
    /// Earn experience points (enemy killed)
    /// </summary>
    /// <param name="exp">XP value</param>
    /// <returns>true -> RankUP</returns>
    public bool EarnEXP(int exp) {

        // Zero or negative XP is ignored without writing anything.
        if (exp <= 0)
        {
            return false;
        }

        CloudSavedGames.getInstance().SetInt("expeditions_currentXP", CurrentXP + exp);
        currentXP = CloudSavedGames.getInstance().GetInt("expeditions_currentXP", 0);

        // IsLastRank is checked first so NextRank, which is null on the last rank, is never read
        // there. At most one rank is gained per call: XP 80 plus 50 against a threshold of 100
        // gives rank + 1 with 30 XP left over.
        if (!ExpeditionStorage.IsLastRank(CurrentRankID) && NextRank.XP <= CurrentXP) {

            // NextRank still means the rank being reached here, because currentRank is only raised
            // on the next line.
            CloudSavedGames.getInstance().SetInt("expeditions_currentXP", currentXP - NextRank.XP);
            currentXP = CloudSavedGames.getInstance().GetInt("expeditions_currentXP", 0);
            currentRank++;
            
            CloudSavedGames.getInstance().SetInt("expeditions_rank", currentRank);
            return true;
        }
        return false;
        

    }

    /// <summary>
    /// Stage cleared callback
    /// </summary>
    public bool StageCleared() {
        // At the last stage nothing is written and false is returned, so the stage stays put.
        if (!ExpeditionStorage.IsLastStage(CurrentStage.ID))
        {
            currentStage++;
            CloudSavedGames.getInstance().SetInt("expeditions_currentStage", currentStage);
            return true;
        }
        else {
            return false;
        }    
    }

    /// <summary>
    /// Get player's fleet list
    /// </summary>
    public List<ExpeditionStorage.ExpeditionShip> PlayersFleetList {
        get {
            // Returns the live list; edits to it reach cloud storage only through
            // WritePlatersFleet.
            return players_fleet;
        }
    }

    /// <summary>
    /// Spend player's credits with check
    /// </summary>
    /// <param name="credits">Credis value to send</param>
    /// <returns>true -> credits sended</returns>
    public bool SpendCredits(int credits) {
        // The check uses the cached amount and the subtraction uses the stored one, so both must
        // agree. Spending 200 of 500 leaves 300.
        if (currentMoney >= credits) {
            CloudSavedGames.getInstance().SetInt("expeditions_currentMoney", CloudSavedGames.getInstance().GetInt("expeditions_currentMoney", MONEY_DEFAULT) - credits);
            UpdateData();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Earn credits
    /// </summary>
    public void EarnCredits(int credits)
    {
        // Adds to the stored amount, then UpdateData refreshes all four cached counters.
        CloudSavedGames.getInstance().SetInt("expeditions_currentMoney", CloudSavedGames.getInstance().GetInt("expeditions_currentMoney", MONEY_DEFAULT) + credits);
        UpdateData();
    }

    
    List<ExpeditionStorage.ExpeditionShip> players_fleet;

    ExpeditionStorage.ExpeditionShip s_t;

    void LoadPlayersFleet() {

        

        if (players_fleet == null)
        {
            players_fleet = new List<ExpeditionStorage.ExpeditionShip>();
        }
        else {
            players_fleet.Clear();
        }
            
        // Slots are read in order and reading stops at the first -1, so any ships saved after a
        // gap are never loaded.
        for (int i = 0; i < ExpeditionStorage.PLAYERS_FLEET_IN_HANGAR_LIMIT; ++i) {
            
            player_ship_id_temp = CloudSavedGames.getInstance().GetInt("expeditions_playerShipInHangar" + i, -1);

            if (player_ship_id_temp == -1)
            {
                break;
            }

            s_t = new ExpeditionStorage.ExpeditionShip(player_ship_id_temp);
            // A slot with an ID but no saved name gets the name "Error".
            s_t.ShipName = CloudSavedGames.getInstance().GetString("expeditions_playerShipInHangarName" + i, "Error");

            players_fleet.Add(s_t);
        }
    }

    /// <summary>
    /// Write player's fleet to cache
    /// </summary>
    public void WritePlatersFleet() {
        // Sorting first fixes the saved slot order. Ships beyond the hangar limit are not written.
        players_fleet.Sort(ExpeditionStorage.ExpeditionShip.FPComparsion);

        for (int i = 0; i < ExpeditionStorage.PLAYERS_FLEET_IN_HANGAR_LIMIT; ++i)
        {
            if (i < players_fleet.Count)
            {
                CloudSavedGames.getInstance().SetInt("expeditions_playerShipInHangar" + i, (int)players_fleet[i].ID);
                CloudSavedGames.getInstance().SetString("expeditions_playerShipInHangarName" + i, players_fleet[i].ShipName);
            }
            else {
                // Marking unused slots -1 makes LoadPlayersFleet stop there; the old name keys in
                // those slots are left in place.
                CloudSavedGames.getInstance().SetInt("expeditions_playerShipInHangar" + i, -1);
            }
        }
    }
    #endregion

    #region Getters/setters

    int currentMoney;
    int currentXP;
    int currentRank;
    int currentStage;
    /// <summary>
    /// Current stage to show in UI (+ 1)
    /// </summary>
    public int CurrentStageNum
    {
        get
        {
            // The stored stage is zero-based, so stage 0 is shown as 1.
            return currentStage + 1;
        }
    }
    /// <summary>
    /// Return current stage
    /// </summary>
    public ExpeditionStorage.ExpeditionStage CurrentStage {
        get{
            return  ExpeditionStorage.getStage(currentStage);
            
        }
    }
    /// <summary>
    /// Return amount of credits
    /// </summary>
    public int CurrentMoney {
        get{
            return currentMoney;           
        }
    }
    /// <summary>
    /// Return amount of exp
    /// </summary>
    public int CurrentXP {
        get{
            return currentXP;
        }
    }
    /// <summary>
    /// Return current rank (struct)
    /// </summary>
    public ExpeditionStorage.ExpeditionRank CurrentRank { 
        get{
            return ExpeditionStorage.getRank(currentRank);
        }
    }
    /// <summary>
    /// Return next rank struct
    /// </summary>
    public ExpeditionStorage.ExpeditionRank NextRank {
        get { 
            // Null on the last rank, so callers must check IsLastRank first, as EarnEXP does.
            if (ExpeditionStorage.IsLastRank(currentRank))
            {
                return null;
            }
            return ExpeditionStorage.getRank(currentRank + 1); 
        }
    }

    /// <summary>
    /// Return current rank ID
    /// </summary>
    public int CurrentRankID {
        get {
            return currentRank;
        }
    }


    #endregion
    static System.Comparison<ExpeditionStorage.ExpeditionShip> po;
}
