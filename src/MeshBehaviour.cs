/*
 * Keeps an indicator arrow for a ship that is off screen. The renderer's visibility callbacks
 * record whether the ship is on screen, and each Update shows or hides the arrow from that flag
 * and the ship's state. While the arrow is shown, whereSelf sorts the ship into one of eight
 * regions around the camera, using the viewport extents in States, and the arrow is rotated toward
 * that region and pinned to the matching edge or corner. deactivate hides the arrow, removes it
 * from States.arrowsToZoom and destroys it.
 */
using UnityEngine;

public class MeshBehaviour : MonoBehaviour {

    /// <summary>
    /// A separate object placed in world space every frame; it is also held in States.arrowsToZoom
    /// until deactivate removes it.
    /// </summary>
    public GameObject arrow;
    /// <summary>
    /// The ship object; its FriendlySpaceship or EnemySpaceship component decides when the arrow
    /// may show.
    /// </summary>
    public GameObject self;

    private Vector3 arrowRotation;
    private Vector3 arrowPosition;
    private ScreenLocation whereResult;
    private FriendlySpaceship friendlySp;
    private EnemySpaceship enemySp;
    /// <summary>
    /// Driven by this object's renderer callbacks, which count any camera, including the editor's
    /// scene view.
    /// </summary>
    private bool inVis = false;

	// Use this for initialization
	void Start ()
    {
        // If both components are present, Update acts on the friendly one, because of its else-if
        // order.
        friendlySp = self.GetComponent<FriendlySpaceship>();
        enemySp = self.GetComponent<EnemySpaceship>();
	}

    void OnBecameVisible()
    {
        inVis = true;
    }
    void OnBecameInvisible()
    {
        inVis = false;
    }

    /// <summary>
    /// Returns UNKNOWN only when the ship lies inside both extents. The comparisons are strict, so
    /// a ship exactly on a border counts as inside on that axis. Example: camera at (0,0) with
    /// extents 10 and 6 gives RIGHT for a ship at (12,3) and TOP_RIGHT for one at (12,7).
    /// </summary>
    private ScreenLocation whereSelf()
    {
        if (self.transform.position.x > Camera.main.transform.position.x + States.currentViewportW)
        {
            if (self.transform.position.y > Camera.main.transform.position.y + States.currentViewportH)
                return ScreenLocation.TOP_RIGHT;
            else if (self.transform.position.y < Camera.main.transform.position.y - States.currentViewportH)
                return ScreenLocation.BOTTOM_RIGHT;
            else
                return ScreenLocation.RIGHT;
        }
        else if (self.transform.position.x < Camera.main.transform.position.x - States.currentViewportW)
        {
            if (self.transform.position.y > Camera.main.transform.position.y + States.currentViewportH)
                return ScreenLocation.TOP_LEFT;
            else if (self.transform.position.y < Camera.main.transform.position.y - States.currentViewportH)
                return ScreenLocation.BOTTOM_LEFT;
            else
                return ScreenLocation.LEFT;
        }
        else
        {
            if (self.transform.position.y > Camera.main.transform.position.y + States.currentViewportH)
                return ScreenLocation.TOP;
            else if (self.transform.position.y < Camera.main.transform.position.y - States.currentViewportH)
                return ScreenLocation.BOTTOM;
        }
        return ScreenLocation.UNKNOWN;
    }

    public void allocate()
    {
        // Checks the renderer on this object, not on self, and shows the arrow whenever that
        // renderer is not visible, without the alive checks that Update applies.
        if (GetComponent<Renderer>().isVisible)
            arrow.SetActive(false);
        else
            arrow.SetActive(true);
    }

    public void deactivate()
    {
        if (arrow != null)
            arrow.SetActive(false);
        // The arrow is removed from the zoom list before it is destroyed, so that list holds no
        // destroyed object.
        States.arrowsToZoom.Remove(arrow);
        Destroy(arrow);
    }
	
	// Update is called once per frame
	void Update ()
    {

        if (arrow != null)
        {
            // On screen, a living ship hides its arrow; for a dead ship the arrow is left in its
            // current state.
            if (inVis)
            {
                if (friendlySp != null)
                {
                    if (friendlySp.isAlive() && arrow != null)
                        arrow.SetActive(false);
                }
                else if (enemySp != null)
                {
                    if (enemySp.isAlive() && arrow != null)
                        arrow.SetActive(false);
                }
            }
            else
            {
                // Off screen, a friendly ship shows its arrow only while it is alive.
                if(friendlySp!=null)
                {
                    if(friendlySp.isAlive() && arrow != null)
                        arrow.SetActive(true);
                }
                else if(enemySp!=null)
                {
                        // An off-screen enemy shows the arrow only when it is visible for guns,
                        // alive and ArrowVisible; in every other case the arrow is hidden, even if
                        // it was shown before.
                        if (!enemySp.VisibleForGuns)
                        {
                            if (arrow != null)
                                arrow.SetActive(false);
                        }
                        else
                        {
                            if (enemySp.isAlive() && enemySp.ArrowVisible)
                            {
                                if (arrow != null)
                                    arrow.SetActive(true);
                            }
                            else
                            {
                                if (arrow != null)
                                    arrow.SetActive(false);
                            }
                        }
                }
            }
            // Placement runs only while the arrow is shown; an UNKNOWN result leaves it where it
            // was.
            if (arrow.activeSelf)
            {
                whereResult = whereSelf();
                if (whereResult == ScreenLocation.LEFT)    //LEFT
                {
                    // Angles go counterclockwise from the right: 0 right, 90 top, 180 left, 270
                    // bottom, and 45, 135, 225 and 315 for the corners.
                    arrowRotation.Set(0, 0, 180);
                    arrow.transform.localEulerAngles = arrowRotation;
                    // The arrow's y follows the ship but is clamped to 90% of the vertical extent,
                    // which keeps it off the corners. For example, with camera y 0, extent 10 and
                    // ship y 9.5, the arrow sits at y 9. z is fixed at 8.
                    if (self.transform.position.y > Camera.main.transform.position.y + States.currentViewportH * 0.9f)
                        arrowPosition.Set(-States.currentViewportW + Camera.main.transform.position.x, Camera.main.transform.position.y + States.currentViewportH * 0.9f, 8f);
                    else if (self.transform.position.y < Camera.main.transform.position.y - States.currentViewportH * 0.9f)
                        arrowPosition.Set(-States.currentViewportW + Camera.main.transform.position.x, Camera.main.transform.position.y - States.currentViewportH * 0.9f, 8f);
                    else
                        arrowPosition.Set(-States.currentViewportW + Camera.main.transform.position.x, self.transform.position.y, 8f);
                    arrow.transform.position = arrowPosition;
                }
                else if (whereResult == ScreenLocation.RIGHT)  //RIGHT
                {
                    arrowRotation.Set(0, 0, 0);
                    arrow.transform.localEulerAngles = arrowRotation;
                    // The same y clamping as the left case, applied on the right edge.
                    if (self.transform.position.y > Camera.main.transform.position.y + States.currentViewportH * 0.9f)
                        arrowPosition.Set(States.currentViewportW + Camera.main.transform.position.x, Camera.main.transform.position.y + States.currentViewportH * 0.9f, 8f);
                    else if (self.transform.position.y < Camera.main.transform.position.y - States.currentViewportH * 0.9f)
                        arrowPosition.Set(States.currentViewportW + Camera.main.transform.position.x, Camera.main.transform.position.y - States.currentViewportH * 0.9f, 8f);
                    else
                        arrowPosition.Set(States.currentViewportW + Camera.main.transform.position.x, self.transform.position.y, 8f);
                    arrow.transform.position = arrowPosition;
                }
                else if (whereResult == ScreenLocation.TOP)  //TOP
                {
                    arrowRotation.Set(0, 0, 90);
                    arrow.transform.localEulerAngles = arrowRotation;
                    // Top and bottom arrows follow the ship's x with no clamping and sit exactly
                    // on the edge.
                    arrowPosition.Set(self.transform.position.x, States.currentViewportH + Camera.main.transform.position.y, 8f);
                    arrow.transform.position = arrowPosition;
                }
                else if (whereResult == ScreenLocation.BOTTOM)//BOTTOM
                {
                    arrowRotation.Set(0, 0, 270);
                    arrow.transform.localEulerAngles = arrowRotation;
                    arrowPosition.Set(self.transform.position.x, -States.currentViewportH + Camera.main.transform.position.y, 8f);
                    arrow.transform.position = arrowPosition;
                }
                else if (whereResult == ScreenLocation.TOP_LEFT) //TOP_LEFT
                {
                    arrowRotation.Set(0, 0, 135);
                    arrow.transform.localEulerAngles = arrowRotation;
                    // Corner regions pin the arrow to the exact corner of the view.
                    arrowPosition.Set(-States.currentViewportW + Camera.main.transform.position.x, Camera.main.transform.position.y + States.currentViewportH, 8f);
                    arrow.transform.position = arrowPosition;
                }
                else if (whereResult == ScreenLocation.TOP_RIGHT) //TOP_RIGHT
                {
                    arrowRotation.Set(0, 0, 45);
                    arrow.transform.localEulerAngles = arrowRotation;
                    arrowPosition.Set(States.currentViewportW + Camera.main.transform.position.x, Camera.main.transform.position.y + States.currentViewportH, 8f);
                    arrow.transform.position = arrowPosition;
                }
                else if (whereResult == ScreenLocation.BOTTOM_LEFT) //BOTTOM_LEFT
                {
                    arrowRotation.Set(0, 0, 225);
                    arrow.transform.localEulerAngles = arrowRotation;
                    arrowPosition.Set(-States.currentViewportW + Camera.main.transform.position.x, Camera.main.transform.position.y - States.currentViewportH, 8f);
                    arrow.transform.position = arrowPosition;
                }
                else if (whereResult == ScreenLocation.BOTTOM_RIGHT) //BOTTOM_RIGHT
                {
                    arrowRotation.Set(0, 0, 315);
                    arrow.transform.localEulerAngles = arrowRotation;
                    arrowPosition.Set(States.currentViewportW + Camera.main.transform.position.x, Camera.main.transform.position.y - States.currentViewportH, 8f);
                    arrow.transform.position = arrowPosition;
                }
            }
        }
    }
}
