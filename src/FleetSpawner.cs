using UnityEngine;

//инстанцирует корабли на сцене из списка IDs
public class FleetSpawner : MonoBehaviour
{
    GameObject[] SpawnPoints;
    // Use this for initialization
    void Start()
    {
        SpawnPoints = GameObject.FindGameObjectsWithTag("fleet_spawn");

        if ((FleetManager.ShipIDsList != null) && (SpawnPoints.Length > 0))
        {
            for (int i = 0; i < FleetManager.ShipIDsList.Length; i++)
            {
                //не спавним пустые слоты
                if (FleetManager.ShipIDsList[i] != -4)
                {
                    Instantiate(Templates.getInstance().GetShipPrefab(FleetManager.ShipIDsList[i]),
                        SpawnPoints[i].transform.position,
                        SpawnPoints[i].transform.rotation);
                }

            }
        }

    }
}
