/*
 * Applies the same alpha pulse to a SpriteRenderer, falling from 1 to 0.3 and back at one unit per
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowTutorialAnimateSprite : MonoBehaviour {
    private SpriteRenderer img;
    private Color c;
    private float curAlpha = 1;
    private int dir = -1;
    // Use this for initialization
    void Start () {
        img = GetComponent<SpriteRenderer>();
        c = img.color;
    }
	
	// Update is called once per frame
	void Update () {
        curAlpha += dir * 1f * Time.deltaTime;

        c.a = curAlpha;
        img.color = c;

        // The color is applied before this check, so one frame can show an alpha slightly past 0.3
        // or 1 before it is clamped.
        if(curAlpha <= 0.3f) {
            dir = -dir;
            curAlpha = 0.3f;
        } else if(curAlpha >= 1) {
            dir = -dir;
            curAlpha = 1f;
        }
	}
}
