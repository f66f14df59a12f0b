/*
 * Picks a random ship prefab for an ad-paid revival from the list that matches the current battle
 * mode. The last Start to run sets the static Instance.
 */
using UnityEngine;

public class ADSRessurectionHelper : MonoBehaviour {
    
    //NEVER! EDIT SIZE OF THIS ARRAY IN EDIROT
    public GameObject[] prefabs;

    static private ADSRessurectionHelper instance = null;

    public static ADSRessurectionHelper Instance {
        get {
            return instance;
        }
    }

    // Use this for initialization
	void Start () {
        instance = this;
	}
	
    public GameObject GetPrefab() {

        // Storyline mode draws from FleetManager ship IDs and skirmish from the skirmish list; any
        // other mode uses the dogfight list. The integer Random.Range excludes its upper bound, so
        // a non-empty list always gives a valid index.
        if(States.battleMode == BattleMode.CAMPAIGN_MODE) {
            return Templates.getInstance().GetShipPrefab(FleetManager.ShipIDsList[Random.Range(0, FleetManager.ShipIDsList.Length)]);
        } else if (States.battleMode == BattleMode.SKIRMISH_MODE) {
            return ((SkirmishStorage.ShipData)GameStorage.getInstance().skirmishFriendlySpawnList[Random.Range(0, GameStorage.getInstance().skirmishFriendlySpawnList.Count)]).prefab;
        } else {
            return ((DogfightSkirmishStorage.ShipData)GameStorage.getInstance().DOGFIGHT_skirmishFriendlySpawnList[Random.Range(0, GameStorage.getInstance().DOGFIGHT_skirmishFriendlySpawnList.Count)]).prefab;
        }
    }
}
