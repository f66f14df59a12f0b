/*
 * Builds both fleets when the battle scene starts. It first clears the shared battle statistics.
 * It then spawns the player's ships from 15 setup slots at matching spawn points, assigning each
 * ship's profile and name and reserving those names. The enemy ships come from the current
 * expedition setup, one per enemy spawn point. Each fleet's costs are summed into the statistics
 * as the ships spawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExpeditionFleetSpawner : MonoBehaviour {
    public GameObject[] SpawnPoints;
    public GameObject[] EnemySpawnPoints;

    GameObject _ship_tmp;
    FriendlySpaceship _friendly_script;
    EnemySpaceship _enemy_script;

    List<string> ReservedNames = new List<string>();
    // Use this for initialization
    void Start () {
        ReservedNames.Clear();
        ExpeditionBattleStatistics.Clear();
        // Slot i always uses SpawnPoints[i], so at least 15 spawn points are needed. An empty slot
        // skips its spawn point rather than shifting later ships forward.
        for (int i=0;i<15;i++) {
            if (ExpeditionMode.Instance.PlayerFleetSetup[i]!=null) {
                _ship_tmp = GameObject.Instantiate(ExpeditionMode.Instance.PlayerFleetSetup[i].Prefab, SpawnPoints[i].transform.position, SpawnPoints[i].transform.rotation);
                _friendly_script = _ship_tmp.GetComponent<FriendlySpaceship>();

                // Slots 0 to 5 stay under player control, and every ship in slot 6 or later is
                // flagged as AI-controlled.
                if (i >= 6)
                {
                    _friendly_script.ControlledByAI = true;
                }
                _friendly_script.ExpShipProfile = ExpeditionMode.Instance.PlayerFleetSetup[i];
                _friendly_script.AssignName(ExpeditionMode.Instance.PlayerFleetSetup[i].ShipName);
                ReservedNames.Add(ExpeditionMode.Instance.PlayerFleetSetup[i].ShipName);
                // The whole growing list is passed again on each iteration. After the third ship,
                // for example, the manager receives all three names.
                ShipNamesManager.GetInstance().ReserveNames(ReservedNames);
                ExpeditionBattleStatistics.PlayersFleetTotalCost += ExpeditionMode.Instance.PlayerFleetSetup[i].Cost;
            } 
        }

        // Enemy i uses EnemySpawnPoints[i], so there must be at least as many enemy spawn points
        // as enemy ships.
        for (int i = 0; i < ExpeditionMode.ExpeditionStaticData.CurrentSetup.EnemyFleet.Count; i++)
        {
            _ship_tmp = GameObject.Instantiate(ExpeditionMode.ExpeditionStaticData.CurrentSetup.EnemyFleet[i].Prefab, EnemySpawnPoints[i].transform.position, EnemySpawnPoints[i].transform.rotation);
            _enemy_script = _ship_tmp.GetComponent<EnemySpaceship>();
            _enemy_script.EmcChance = GameStorage.ENEMY_EMC_CHANCE;
            ExpeditionBattleStatistics.EnemysFleetTotalCost += ExpeditionMode.ExpeditionStaticData.CurrentSetup.EnemyFleet[i].Cost;
        }
    }
}
