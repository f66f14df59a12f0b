/*
 * Shows frames per second on the linked Text, refreshed once per second of accumulated frame time,
 * using Unity's smoothed frame delta rather than the last frame alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour {

    public GameObject textForFps;

    string fps = " FPS";

    float delt = 0;

    Text tex;
    int value;
    
    // Use this for initialization
    void Start()
    {
        tex = textForFps.GetComponent<Text>();
    }

    void Update()
    {
        
        if (delt >= 1)
        {
            value = (int)(1 / Time.smoothDeltaTime);
            tex.text = value + fps;
            delt = 0;
        }
        delt += Time.deltaTime;
    }
}
