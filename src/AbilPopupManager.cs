/*
 * Shows and hides one tooltip popup with a name and a description, placed beside the mouse cursor.
 * Other scripts reach it through the static Instance, which is set in Start, so a call made before
 * that Start runs gets null.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilPopupManager : MonoBehaviour
{
    private static AbilPopupManager instance = null;
    public GameObject popup;
    public Text name;
    public Text desc;

    private bool showed = false;

    private float x;
    private float y;

    private Vector3 ppos;

    void Start()
    {
        instance = this;
    }

    public static AbilPopupManager Instance
    {
        get
        {
            return instance;
        }
    }

    public void Show(string name, string desc, float horiz = 0.5f, float vert = 0.5f)
    {
        // The pivot is pushed past the popup's edge on the side that faces the screen centre. With
        // the cursor in the left half, x is -0.15 and the popup hangs to the right of the cursor;
        // in the right half, x is 1.15 and it hangs to the left.
        x = Input.mousePosition.x <= Screen.width / 2 ? -0.15f : 1.15f;
        y = Input.mousePosition.y <= Screen.height / 2 ? -0.15f : 1.15f;
        popup.GetComponent<RectTransform>().pivot = new Vector2(x, y);
        // With no MainMenuStarter, the pixel mouse position is used as it is; otherwise it is
        // converted to world space and z is flattened to 0.
        if (MainMenuStarter.getInstance() == null)
            popup.transform.position = Input.mousePosition;
        else
        {
            ppos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            popup.transform.position = new Vector3(ppos.x, ppos.y, 0);
        }
        this.name.text = name;
        this.desc.text = desc;
        popup.SetActive(true);
        showed = true;
    }

    public void Hide()
    {
        popup.SetActive(false);
        showed = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
