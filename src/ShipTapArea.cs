using UnityEngine;
using UnityEngine.EventSystems;

// On a ship's tap_area: a tap selects the ship (its onSelected) after deselecting the ship selected before.
public class ShipTapArea : MonoBehaviour, IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{
		GameObject ship = transform.parent.gameObject;
		if (States.currentSelected != null && States.currentSelected != ship)
			States.currentSelected.SendMessage("onDeselected");
		ship.SendMessage("onSelected");
	}
}
