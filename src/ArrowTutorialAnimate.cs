/*
 * Pulses a UI Image's alpha between 0.3 and 1 at one unit per second, reversing direction at each
 * bound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowTutorialAnimate : MonoBehaviour {
    private Image img;
    private Color c;
    private float curAlpha = 1;
    private int dir = -1;
    // Use this for initialization
    void Start () {
        img = GetComponent<Image>();
        c = img.color;
    }
	
	// Update is called once per frame
	void Update () {
        // Example: falling from 1, the alpha reaches 0.3 after about 0.7 seconds. The clamp below
        // snaps it back to the bound so overshoot never builds up.
        curAlpha += dir * 1f * Time.deltaTime;

        c.a = curAlpha;
        img.color = c;

        if(curAlpha <= 0.3f) {
            dir = -dir;
            curAlpha = 0.3f;
        } else if(curAlpha >= 1) {
            dir = -dir;
            curAlpha = 1f;
        }
	}
}
