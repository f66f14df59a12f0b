/*
 * Shows or hides the battle canvas through a static instance set in Start, then asks GameStorage
 * to recheck the zalp button. Calls made before Start, or with no canvas assigned, do nothing.
 */
using UnityEngine;

public class UIEnabler : MonoBehaviour
{
    static UIEnabler instance;
    public GameObject canvas;

    public static UIEnabler getInstance()
    {
        return instance;
    }
    // Use this for initialization
    void Start()
    {
        instance = this;
    }
    public static void SwitchAllUI(bool active)
    {
        if (getInstance() != null && getInstance().canvas != null)
        {
            getInstance().canvas.SetActive(active);
            GameStorage.getInstance().checkZalpButtonState();
        }
    }
}
