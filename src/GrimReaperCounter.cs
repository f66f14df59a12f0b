/*
 * Shows the saved Grim Reaper kill count in a UI text; the static refresh does nothing until Start
 * has registered an instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrimReaperCounter : MonoBehaviour {

	public GameObject text;

	Text t;

	public static GrimReaperCounter instance;

	// Use this for initialization
	void Start () {
		instance = this;
		t = text.GetComponent<Text> ();
		updateGrimReaperCounterK ();
	}
	public static void updateGrimReaperCounter(){
		if (instance != null) {
			instance.updateGrimReaperCounterK ();
		}
	}
	void updateGrimReaperCounterK(){
		t.text = "Grim Reaper Kills: " + CloudSavedGames.getInstance ().GetInt ("processGrimReaper", 0);
	}
}
