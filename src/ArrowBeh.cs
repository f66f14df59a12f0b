/*
 * Registers each arrow in States.arrowsToZoom and hides it. Tapping the arrow marks its friendly
 * ship as next to focus, but only while the world is stopped and no prewarp is running.
 */
using UnityEngine;

public class ArrowBeh : MonoBehaviour {
    public GameObject referencedShip;
	// Use this for initialization
	void Start () {
        States.arrowsToZoom.Add(gameObject);
        gameObject.SetActive(false);
	}
	
	void OnMouseDown() {
        if (!States.prewarpInWork && !States.WorldRunning && referencedShip != null && referencedShip.GetComponent<FriendlySpaceship>() != null) {
            States.nextToFocus = referencedShip.GetComponent<FriendlySpaceship>();
        }
    }
}
