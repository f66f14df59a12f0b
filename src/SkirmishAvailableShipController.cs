/*
 * Fills a lobby card once, in Start, from its ship and status, so ShipTemp and AvailableStatus
 * must be set before then. The icon is loaded from Resources by the ship's plane template id. A
 * locked card gets a red back, a faded icon and, under the ship name, the name of the rank it
 * needs.
 */
using UnityEngine;
using UnityEngine.UI;

// A ship card in the skirmish lobby: the ship, whether the player's rank unlocks it, and the lobby's scrollbar.
public class SkirmishAvailableShipController : MonoBehaviour
{
	public SkirmishStorage.ShipData ShipTemp;
	public ShipAvailableStatus AvailableStatus;
	public Scrollbar bar;

	public Image back_img;
	public Image content_img;
	public Text label;

	private static Color32 usual_color = new Color32(0, 0, 0, 96);
	private static Color32 locked_color = new Color32(255, 0, 0, 130);
	private static Color32 locked_content_color = new Color32(255, 255, 255, 90);

	void Start()
	{
		bool locked = AvailableStatus == ShipAvailableStatus.Locked;
		content_img.overrideSprite = Resources.Load<Sprite>("ships_icons/" + (int)ShipTemp.prefab.GetComponent<FriendlySpaceship>().planeTemplateId);
		content_img.color = locked ? locked_content_color : Color.white;
		back_img.color = locked ? locked_color : usual_color;
		// NeededRankID indexes StaticData.ranks, and that entry's rankId looks up the rank's name
		// in Templates.
		label.text = SkirmishStorage.ShipName(ShipTemp.prefab) + (locked ? "\n<color=\"red\">Needs rank: " + Templates.getInstance().getRank(SkirmishStorage.StaticData.ranks[ShipTemp.NeededRankID].rankId).name + "</color>" : "");
	}
}
