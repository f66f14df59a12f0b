/*
 * Opens a popup with the name and description of the ability whose numeric ID is set on the
 * component, and hides it again on the next screen touch or click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InfoPopupAbilHandler : MonoBehaviour, IPointerClickHandler {

	public int abilId;
	public Scrollbar bar;

	bool showed = false;
	public void OnPointerClick(PointerEventData eventData){
		if (!showed) {
			AbilPopupManager.Instance.Show (Abilities.GetName ((Abilities.AbilityType)abilId), Abilities.GetDesc ((Abilities.AbilityType)abilId), 1, 0);
			showed = true;
		}
	}
	
	void Update(){
		if (showed && (Input.GetMouseButtonDown(0) || Input.touches.Length > 0 && Input.touches [0].phase == TouchPhase.Began)) {
			showed = false;
			AbilPopupManager.Instance.Hide ();
		}
	}
}
