using UnityEngine;
using UnityEngine.UI;

// A ship card in the skirmish lobby: the ship, whether the player's rank unlocks it, and the lobby's scrollbar.
public class SkirmishAvailableShipController : MonoBehaviour
{
	public SkirmishStorage.ShipData ShipTemp;
	public ShipAvailableStatus AvailableStatus;
	public Scrollbar bar;
}
