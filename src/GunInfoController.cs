/*
 * Shows a gun icon, with a count for a group of guns, and on a tap opens a popup with the first
 * gun's stats; the popup closes on the next touch or click.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GunInfoController : MonoBehaviour, IPointerClickHandler {

	public Image gun_img;
	public Text mult_text;
	public Scrollbar bar;
	
	List<Templates.GunOnShuttle> guns;

	/// <summary>
	/// The setter needs a list with at least one entry, because the icon comes from the first gun;
	/// two or more guns add a count such as "3 x".
	/// </summary>
	public List<Templates.GunOnShuttle> AttachedGuns {get{return guns;} set{guns = value;
			gun_img.overrideSprite = Templates.getInstance ().getGunTemplate (guns [0].gunId).icon;
			if (guns.Count > 1) {
				mult_text.text = guns.Count + " x";
			} else {
				mult_text.text = string.Empty;
			}
			GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
		}
	}

	public bool inPopup = false;

	bool showed = false;
	public void OnPointerClick(PointerEventData eventData){
		if (!showed) {
			// Rate of fire is the turn length (STEP_TIME, 3) divided by the gun's reuse value, so a reuse of 1.5 shows 2 shots
			// per turn.
			AbilPopupManager.Instance.Show (Templates.getInstance ().getGunTemplate (guns [0].gunId).gunName, "Damage: <color=lime>" + Templates.getInstance ().getGunTemplate (guns [0].gunId).damageMin + "-" + Templates.getInstance ().getGunTemplate (guns [0].gunId).damageMax + "</color>" + "\nDispersion: <color=lime>" + 
				Templates.getInstance ().getGunTemplate (guns [0].gunId).bulletDispersion + "</color>" + "\nRate of fire: <color=lime>" + (GameStorage.STEP_TIME / Templates.getInstance ().getGunTemplate (guns [0].gunId).reuse) + 
				"</color> shots per turn" + "\nDistance: <color=lime>" + 
				Templates.getInstance ().getGunTemplate (guns [0].gunId).attackRange + "</color>", 0, 0);
			showed = true;
		}
	}

	void Update(){
		// The flag stops repeated clicks from reopening the popup; any new touch then hides it,
		// wherever it lands.
		if (showed && (Input.GetMouseButtonDown(0) || Input.touches.Length > 0 && Input.touches [0].phase == TouchPhase.Began)) {
			showed = false;
			AbilPopupManager.Instance.Hide ();
		}
	}
}
