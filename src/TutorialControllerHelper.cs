/*
 * Step callbacks that forward to the TutorialController singleton. Each finishStepN advances to
 * the following step, and finishStep10 only closes the last layer. finishTutorial ends the
 * tutorial: it records completion in cloud saves, chooses where to return from the battle mode,
 * releases the finish dialog's locks and loads scene 0.
 */
using UnityEngine;

public class TutorialControllerHelper : MonoBehaviour
{

    public void finishStep1()
    {
        TutorialController.getInstance().switchToStep2();
    }

    public void finishStep2()
    {
        TutorialController.getInstance().switchToStep3();
    }

    public void finishStep4()
    {
        TutorialController.getInstance().switchToStep5();
    }

    public void finishStep6()
    {
        TutorialController.getInstance().switchToStep7();
    }

    public void finishStep7()
    {
        TutorialController.getInstance().switchToStep8();
    }

    public void finishStep8()
    {
        TutorialController.getInstance().switchToStep9();
    }

    public void finishStep9()
    {
        TutorialController.getInstance().switchToStep10();
    }

    public void finishStep10()
    {
        TutorialController.getInstance().closeStep10Layer();
    }

    // below are yes no buttons callbacks
    public void finishTutorial()
    {
        ButtonSounder.PlayButtonSound();
        States.audioSurvivour.lower_volume = false;

        States.retries = 0;
        // Campaign battles return to the current campaign; every other mode returns to skirmish
        // with no campaign queued.
        if (States.battleMode == BattleMode.CAMPAIGN_MODE)
        {
            States.returnToSkirmish = false;
            States.nextCampToMove = States.currentCampaign;
        }
        else
        {
            States.returnToSkirmish = true;
            States.nextCampToMove = null;
        }

        // Completion is stored as 1 before the scene load is requested.
        CloudSavedGames.getInstance().SetInt("tutorialComplete", 1);
        States.tutorialStep = 0;
        States.inTutorial = false;
        TutorialController.getInstance().closeFinishDialog();
        GamePhaseController.showLoading ();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        // LoadScene completes on a later frame, so these static flags are still set and carry over
        // into the loaded scene.
        States.inPauseMenu = false;
        States.gamePhaseGuiEnabled = true;
        States.tutorialDrag = false;
    }
}
