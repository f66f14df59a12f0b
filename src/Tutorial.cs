/*
 * Opens the tutorial dialog three seconds after Start, then pauses play and disables the
 * game-phase GUI. The static instance lets TutorialCallbacks close the dialog later.
 */
using System;
using System.Collections;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    static Tutorial instance;
    public GameObject tutorialDialog;


    void Start()
    {
        instance = this;
        init();
    }

    IEnumerator WaitForSec(float sec, Action finishFunc)
    {
        yield return new WaitForSeconds(sec);
        finishFunc();
    }

    public static Tutorial getInstance()
    {
        return instance;
    }

    public void closeDialog()
    {
        tutorialDialog.SetActive(false);
    }

    public void init()
    {
        StartCoroutine(WaitForSec(3, () =>
        {
            tutorialDialog.SetActive(true);
            States.inPauseMenu = true;
            States.gamePhaseGuiEnabled = false;
        }));
    }
}
