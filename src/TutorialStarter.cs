/*
 * Fades a layer image out after Start: alpha starts at 1 and drops by twice the frame time each
 * frame until it reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialStarter : MonoBehaviour
{
    bool fadeOut;
    public GameObject fadeLayer;
    Image img;
    Color c;
    float curA = 1.0f;

    void Start()
    {
        fadeOut = true;
        img = fadeLayer.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (fadeOut)
        {
            // At 60 fps alpha falls about 0.033 per frame and reaches 0 after roughly 30 frames,
            // or half a second.
            curA -= Time.deltaTime * 2.0f;
            c = img.color;
            c.a = curA;
            img.color = c;

            if (curA <= 0)
            {
                fadeOut = false;
            }
        }
    }
}
