/*
 * Handles the opening dialog's buttons. Skip restores play and the phase GUI before closing; OK
 * starts step 1 through TutorialController and closes, leaving the game paused.
 */
using UnityEngine;

public class TutorialCallbacks : MonoBehaviour
{

    public void tutorialSkipFunc()
    {
        ButtonSounder.PlayButtonSound();
        States.inPauseMenu = false;
        States.gamePhaseGuiEnabled = true;
        Tutorial.getInstance().closeDialog();
    }

    public void tutorialOkFunc()
    {
        ButtonSounder.PlayButtonSound();
        TutorialController.getInstance().activateStep1();
        Tutorial.getInstance().closeDialog();
    }
}
