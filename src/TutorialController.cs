/*
 * Runs the tutorial's numbered steps. Each switchToStepN hides the previous layer, shows the next
 * one, sets States.tutorialStep and highlights the part in focus. Renderers are highlighted by
 * saving their sorting order and raising it to 10 or 11. UI buttons are highlighted by saving
 * their parent and sibling index, moving them to the canvas and making them the last sibling.
 * Later steps restore the saved values, so the steps must run in order, starting with
 * activateStep1. Other scripts reach the controller through the static instance set in Start and
 * call activateNextButtonStepN to show a step's Next button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TutorialController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start; getInstance returns null until then, so callers must run after this
    /// object has started.
    /// </summary>
    private static TutorialController instance = null;
    /// <summary>
    /// Scratch colour, reused only to set the attack icon's alpha.
    /// </summary>
    private Color c;

    /// <summary>
    /// Original sorting orders and hierarchy positions, captured before highlighting so that a
    /// later step can put each object back exactly.
    /// </summary>
    private int meshStandartSorting;
    private int lineStandartSorting;
    private int attackIconStandartSorting;
    private int abilStandartSorting;
    private int enemyMeshStandartSorting;
    private int playButStandartSibling;
    private int zalpButStandartSibling;
    private int leftArrowStandartSibling;
    private int rightArrowStandartSibling;

    private Transform playButStandartParent;
    private Transform zalpButStandartParent;
    private Transform leftArrowStandartParent;
    private Transform rightArrowStandartParent;

    public GameObject allyShip;
    public GameObject allyShipMesh;
    public GameObject allyAttackIcon;
    public GameObject allyAbil;
    public GameObject enemyShipMesh;
    public GameObject allyAttackIconArrow;
    public GameObject allyAbilIconArrow;
    public GameObject runButArrow;
    public GameObject allyMeshArrow;
    public GameObject enemyMeshArrow;
    public GameObject switchButArrow;
    public GameObject zalpArrow;
    public GameObject trajectoryArrow;
    public GameObject canvas;

    /// <summary>
    /// One overlay layer per step; each Next button is shown by the matching
    /// activateNextButtonStepN.
    /// </summary>
    public GameObject step1Layer;
    public GameObject step2Layer;
    public GameObject step2LayerNextBut;
    public GameObject step3Layer;
    public GameObject step4Layer;
    public GameObject step4LayerNextBut;
    public GameObject step5Layer;
    public GameObject step6Layer;
    public GameObject step6LayerNextBut;
    public GameObject step7Layer;
    public GameObject step7LayerNextBut;
    public GameObject step8Layer;
    public GameObject step9Layer;
    public GameObject step9LayerNextBut;
    public GameObject step10Layer;
    public GameObject finishDialog;

    public GameObject playButton;
    public GameObject pauseButton;
    public GameObject zoomIn;
    public GameObject zoomOut;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public GameObject zalp;

    // Use this for initialization
    void Start()
    {
        instance = this;
        // These are the same flags Tutorial.init sets three seconds later; setting them here locks
        // the game before the dialog appears.
        States.gamePhaseGuiEnabled = false;
        States.inPauseMenu = true;

        // Passing true includes inactive Text objects, so later step layers are rewritten too,
        // even though they are hidden at this point.
        foreach (var item in step1Layer.transform.parent.GetComponentsInChildren<Text>(true))
        {
            item.text = item.text.Replace("Click", "Tap");
            item.text = item.text.Replace("click", "tap");
            // This must run after the Click-to-Tap swap, because it matches the already swapped
            // text; for example "Click End Turn button or press Space to execute turn." becomes
            // "Tap End Turn button.".
            item.text = item.text.Replace("Tap End Turn button or press Space to execute turn.", "Tap End Turn button.");
        }
    }

    public static TutorialController getInstance()
    {
        return instance;
    }

    /// <summary>
    /// Entry point from the dialog's OK button. It disables the main controls, records where
    /// buttons sit, and moves to step 2 one second later; tutorialStep is already 2 here.
    /// </summary>
    public void activateStep1()
    {
        States.tutorialStep = 2;
        playButton.GetComponent<Button>().interactable = false;
        pauseButton.GetComponent<Button>().interactable = false;
        zoomIn.GetComponent<Button>().interactable = false;
        zoomOut.GetComponent<Button>().interactable = false;
        zalp.GetComponent<Button>().interactable = false;
        // Saved before any reparenting, because closeStep5Layer restores playButton from these
        // values.
        playButStandartSibling = playButton.transform.GetSiblingIndex();
        playButStandartParent = playButton.transform.parent;

        // StartCoroutine returns at the first yield, so the zalp and arrow saves below finish
        // before switchToStep2 runs a second later.
        StartCoroutine(WaitForSec(1, () =>
        {
            if (States.tutorialStep == 2 && !step2Layer.activeSelf) // not when step 1's Next came first
                switchToStep2();
        }));

        // stores for resetting after reparenting
        zalpButStandartParent = zalp.transform.parent;
        zalpButStandartSibling = zalp.transform.GetSiblingIndex();

        leftArrowStandartParent = leftArrow.transform.parent;
        leftArrowStandartSibling = leftArrow.transform.GetSiblingIndex();


        rightArrowStandartParent = rightArrow.transform.parent;
        rightArrowStandartSibling = rightArrow.transform.GetSiblingIndex();
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the delay stretches or shrinks with Time.timeScale.
    /// </summary>
    IEnumerator WaitForSec(float secs, System.Action finishFunc)
    {
        yield return new WaitForSeconds(secs);
        finishFunc();
    }

    public void switchToStep2()
    {
        step1Layer.SetActive(false);
        step2Layer.SetActive(true);
        activateAllyAttackIconArrow(true);

        // Read before the writes below so that switchToStep3 and switchToStep4 can restore the
        // original orders.
        meshStandartSorting = allyShipMesh.GetComponent<Renderer>().sortingOrder;
        lineStandartSorting = allyShip.GetComponent<LineRenderer>().sortingOrder;
        attackIconStandartSorting = allyAttackIcon.GetComponent<SpriteRenderer>().sortingOrder;
        abilStandartSorting = allyAbil.GetComponent<SpriteRenderer>().sortingOrder;

        // A higher sortingOrder draws later, so the mesh and icon (11) appear over the line (10).
        allyShipMesh.GetComponent<Renderer>().sortingOrder = 11;
        allyShip.GetComponent<LineRenderer>().sortingOrder = 10;

        allyAttackIcon.GetComponent<SpriteRenderer>().sortingOrder = 11;

        // Forces the attack icon fully opaque; its previous alpha is not kept.
        c = allyAttackIcon.GetComponent<SpriteRenderer>().color;
        c.a = 1.0f;
        allyAttackIcon.GetComponent<SpriteRenderer>().color = c;

        States.tutorialDrag = true;
        States.tutorialStep = 2;
    }

    /// <summary>
    /// Arrow toggles: passing true shows the pointer, false hides it.
    /// </summary>
    public void activateAllyAttackIconArrow(bool show)
    {
        allyAttackIconArrow.SetActive(show);
    }

    public void activateEnemyMeshIconArrow(bool show)
    {
        enemyMeshArrow.SetActive(show);
    }

    public void activateSwitchButArrow(bool show)
    {
        switchButArrow.SetActive(show);
    }

    public void activateAllyMeshIconArrow(bool show)
    {
        allyMeshArrow.SetActive(show);
    }

    public void activateAllyAbilIconArrow(bool show)
    {
        allyAbilIconArrow.SetActive(show);
    }

    public void activateNextButtonStep2()
    {
        step2LayerNextBut.SetActive(true);
    }

    /// <summary>
    /// Unlike the other Next-button methods, it raises the attack icon to 11 again and sets
    /// tutorialStep to 214 rather than 4.
    /// </summary>
    public void activateNextButtonStep4()
    {
        activateAllyAbilIconArrow(false);
        step4LayerNextBut.SetActive(true);
        allyAttackIcon.GetComponent<SpriteRenderer>().sortingOrder = 11;
        States.tutorialStep = 214;
    }

    public void activateNextButtonStep6()
    {
        step6LayerNextBut.SetActive(true);
        activateAllyMeshIconArrow(false);
    }

    public void activateNextButtonStep7()
    {
        step7LayerNextBut.SetActive(true);
        activateEnemyMeshIconArrow(false);
    }

    public void activateNextButtonStep9()
    {
        step9LayerNextBut.SetActive(true);
        activateSwitchButArrow(false);
    }

    /// <summary>
    /// Restores the mesh and line orders saved in switchToStep2; the attack icon stays raised until
    /// switchToStep4.
    /// </summary>
    public void switchToStep3()
    {
        activateAllyAttackIconArrow(true);
        step2Layer.SetActive(false);
        step3Layer.SetActive(true);
        States.tutorialStep = 3;
        allyShipMesh.GetComponent<Renderer>().sortingOrder = meshStandartSorting;
        allyShip.GetComponent<LineRenderer>().sortingOrder = lineStandartSorting;
    }

    /// <summary>
    /// Lowers the attack icon to its saved order and moves the pointer to the ability icon.
    /// </summary>
    public void switchToStep4()
    {
        activateAllyAttackIconArrow(false);
        activateAllyAbilIconArrow(true);
        step3Layer.SetActive(false);
        allyAttackIcon.GetComponent<SpriteRenderer>().sortingOrder = attackIconStandartSorting;
        step4Layer.SetActive(true);
        States.tutorialStep = 4;
    }

    /// <summary>
    /// Moves playButton to the canvas as last sibling so it draws above the overlay, and re-enables
    /// only that button among those activateStep1 disabled.
    /// </summary>
    public void switchToStep5()
    {
        step4Layer.SetActive(false);
        step5Layer.SetActive(true);
        States.tutorialStep = 5;

        playButton.transform.SetParent(canvas.transform);
        playButton.transform.SetAsLastSibling();
        playButton.GetComponent<Button>().interactable = true;

        runButArrow.SetActive(true);
        // Undoes the raise to 11 made by activateNextButtonStep4.
        allyAttackIcon.GetComponent<SpriteRenderer>().sortingOrder = attackIconStandartSorting;
    }

    /// <summary>
    /// Reverses switchToStep5's reparenting with the values saved in activateStep1. SetParent comes
    /// first because the sibling index is relative to the new parent.
    /// </summary>
    public void closeStep5Layer()
    {
        runButArrow.SetActive(false);
        playButton.transform.SetParent(playButStandartParent);
        playButton.transform.SetSiblingIndex(playButStandartSibling);
        step5Layer.SetActive(false);
    }

    public void closeStep10Layer()
    {
        step10Layer.SetActive(false);
    }

    /// <summary>
    /// Uses MeshRenderer on the same mesh whose Renderer order was saved in switchToStep2, so
    /// meshStandartSorting still applies when switchToStep7 restores it.
    /// </summary>
    public void switchToStep6()
    {
        playButton.GetComponent<Button>().interactable = false;
        States.tutorialStep = 6;
        step6Layer.SetActive(true);
        activateAllyMeshIconArrow(true);
        allyShipMesh.GetComponent<MeshRenderer>().sortingOrder = 11;
    }

    /// <summary>
    /// Clears the popup and deselects friendly ship 0, then moves the highlight from the ally mesh
    /// to the enemy mesh.
    /// </summary>
    public void switchToStep7()
    {
        States.infoPopupController.HidePopup();
        activateEnemyMeshIconArrow(true);
        GameStorage.getInstance().getFriendly(0).onDeselected();
        step6Layer.SetActive(false);
        step7Layer.SetActive(true);
        States.tutorialStep = 7;
        allyShipMesh.GetComponent<MeshRenderer>().sortingOrder = meshStandartSorting;
        // Saved before the raise on the next line; switchToStep8 restores it.
        enemyMeshStandartSorting = enemyShipMesh.GetComponent<MeshRenderer>().sortingOrder;
        enemyShipMesh.GetComponent<MeshRenderer>().sortingOrder = 11;
    }

    public void switchToStep8()
    {
        States.infoPopupController.HidePopup();
        GameStorage.getInstance().getEnemy(0).onDeselected();
        trajectoryArrow.SetActive(true);
        step7Layer.SetActive(false);
        step8Layer.SetActive(true);
        States.tutorialStep = 8;
        enemyShipMesh.GetComponent<MeshRenderer>().sortingOrder = enemyMeshStandartSorting;
        // Lifts zalp above the overlay; switchToStep9 returns it to the position saved in
        // activateStep1.
        zalp.transform.SetParent(canvas.transform);
        zalp.transform.SetAsLastSibling();
    }

    public void switchToStep9()
    {
        zalp.transform.SetParent(zalpButStandartParent);
        zalp.transform.SetSiblingIndex(zalpButStandartSibling);
        trajectoryArrow.SetActive(false);
        zalpArrow.SetActive(true);
        step8Layer.SetActive(false);
        step9Layer.SetActive(true);
        States.tutorialStep = 9;

        // Each SetAsLastSibling moves that arrow to the end, so leftArrow, moved second, ends up
        // above rightArrow.
        rightArrow.transform.SetParent(canvas.transform);
        rightArrow.transform.SetAsLastSibling();
        leftArrow.transform.SetParent(canvas.transform);
        leftArrow.transform.SetAsLastSibling();
    }

    public void switchToStep10()
    {
        zalpArrow.SetActive(false);
        States.tutorialStep = 10;
        step9Layer.SetActive(false);
        step10Layer.SetActive(true);
        States.infoPopupController.HidePopup();
        GameStorage.getInstance().getFriendly(0).onDeselected();
        switchButArrow.SetActive(true);

        // Returns both arrows to the parents and indices saved in activateStep1 once the
        // switch-button step begins.
        rightArrow.transform.SetParent(rightArrowStandartParent);
        rightArrow.transform.SetSiblingIndex(rightArrowStandartSibling);
        leftArrow.transform.SetParent(leftArrowStandartParent);
        leftArrow.transform.SetSiblingIndex(leftArrowStandartSibling);
    }

    /// <summary>
    /// Locks the game for the finish dialog. This also disables the left and right arrows, which no
    /// earlier step disabled.
    /// </summary>
    public void openFinishDialog()
    {
        closeStep10Layer();
        switchButArrow.SetActive(false);
        finishDialog.SetActive(true);
        States.tutorialDrag = true;
        States.inPauseMenu = true;
        States.gamePhaseGuiEnabled = false;
        playButton.GetComponent<Button>().interactable = false;
        pauseButton.GetComponent<Button>().interactable = false;
        zoomIn.GetComponent<Button>().interactable = false;
        zoomOut.GetComponent<Button>().interactable = false;
        leftArrow.GetComponent<Button>().interactable = false;
        rightArrow.GetComponent<Button>().interactable = false;
        zalp.GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Releases the finish-dialog lock. All controls become interactive again.
    /// </summary>
    public void closeFinishDialog()
    {
        finishDialog.SetActive(false);
        States.tutorialDrag = false;
        States.inPauseMenu = false;
        States.gamePhaseGuiEnabled = true;
        playButton.GetComponent<Button>().interactable = true;
        pauseButton.GetComponent<Button>().interactable = true;
        zoomIn.GetComponent<Button>().interactable = true;
        zoomOut.GetComponent<Button>().interactable = true;
        leftArrow.GetComponent<Button>().interactable = true;
        rightArrow.GetComponent<Button>().interactable = true;
        zalp.GetComponent<Button>().interactable = true;
    }
}
