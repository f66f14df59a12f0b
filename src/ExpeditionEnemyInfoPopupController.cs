/*
 * Runs a single popup that describes a ship template: its name, HP, turn angle, range, ability
 * icons and weapons grouped by gun id. Show fills every field and rebuilds the weapon rows. It
 * also sets the pivot so the popup opens away from the screen quadrant the cursor is in. While
 * shown, Update moves the popup to the cursor each frame, and Hide turns it off. Instance is
 * assigned only in Start, so it is null until that has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Templates;

public class ExpeditionEnemyInfoPopupController : MonoBehaviour
{
    private static ExpeditionEnemyInfoPopupController instance = null;
    public GameObject popup;
    public Text name, hp, speed, turn;
    public GameObject[] Info_Abils;
    public GameObject Info_WeaponsContainer;

    private bool showed = false;
    private List<List<GunOnShuttle>> gunList = new List<List<GunOnShuttle>>();

    private int ind;
    private GameObject gunInfoTmp;
    private List<GunOnShuttle> tempList;

    private float x, y;
    private Vector3 ppos;

    void Start()
    {
        instance = this;
    }

    public static ExpeditionEnemyInfoPopupController Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Searches the existing groups linearly, matching each group's first gun, and returns -1 when
    /// there are no groups or none matches.
    /// </summary>
    private int getAddingIndex(int id)
    {
        if (gunList.Count == 0) { return -1; }
        for (int i = 0; i < gunList.Count; i++)
        {
            if (gunList[i][0].gunId == id) { return i; }
        }
        return -1;
    }


    public void Show(PlaneTemplate ship, float horiz = 0.5f, float vert = 0.5f, string una = "")
    {
        // A negative pivot lies outside the rect, so the popup opens toward screen centre. With
        // the cursor in the left half, x = -0.15 puts the rect to the right of the cursor; in the
        // right half, 1.15 puts it to the left.
        x = Input.mousePosition.x <= (Screen.width / 2) ? -0.15f : 1.15f;
        y = Input.mousePosition.y <= (Screen.height / 2) ? -0.15f : 1.15f;

        popup.GetComponent<RectTransform>().pivot = new Vector2(x, y);
        hp.text = "HP: " + ship.hp;
        if (una == string.Empty)
        {
            name.text = ship.classname + "-class " + ship.type;
        }
        else
        {
            // A non-empty rank string marks the ship unavailable and appends the needed rank in
            // smaller red and light-blue text.
            name.text = ship.classname + "-class " + ship.type + "\n\n<size=12><color=red>Unavailable</color>\nNeeded rank: <color=lightblue>" + una + "</color></size>\n";
        }
        turn.text = ship.maxTurnAngle.ToString();
        speed.text = ship.maxRange.ToString();

        for (int a = 0; a < ship.abilities.Count; a++)
        {
            Info_Abils[a].SetActive(true);
            Info_Abils[a].GetComponent<Image>().overrideSprite = AbilitiesIcons.getIcon((Abilities.AbilityType)ship.abilities[a].ID, false);
        }
        // Hides the unused ability slots, counting down from index 6. With 3 abilities the loop
        // runs 4 times and hides slots 6, 5, 4 and 3, so the code expects seven slots in
        // Info_Abils.
        for (int a = 0; a < (7 - ship.abilities.Count); a++)
        {
            Info_Abils[6 - a].SetActive(false);
        }
        // Rows from the previous Show are destroyed and the groups cleared before rebuilding, so
        // weapons don't pile up across calls.
        foreach (Transform child in Info_WeaponsContainer.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        gunList.Clear();
        // Groups guns with the same gunId, keeping first-seen order. Guns with ids [A, B, A]
        // become [[A, A], [B]], and each group becomes one info row.
        foreach (GunOnShuttle g in ship.guns)
        {
            ind = getAddingIndex(g.gunId);
            if (ind == -1)
            {
                tempList = new List<GunOnShuttle>();
                tempList.Add(g);
                gunList.Add(tempList);
            }
            else
            {
                gunList[ind].Add(g);
            }
        }
        foreach (List<GunOnShuttle> gl in gunList)
        {
            gunInfoTmp = Instantiate(Templates.getInstance().GunInfoPrefab);
            gunInfoTmp.transform.SetParent(Info_WeaponsContainer.transform);
            gunInfoTmp.GetComponent<GunInfoController>().AttachedGuns = gl;
            gunInfoTmp.GetComponent<GunInfoController>().inPopup = true;
            // After reparenting, the scale is set back to 1 so the row is not resized by the
            // container's scale.
            gunInfoTmp.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        }
        popup.SetActive(true);
        showed = true;
    }

    public void Hide()
    {
        popup.SetActive(false);
        showed = false;

    }

    void Update()
    {
        if (showed)
        {
            // Without a MainMenuStarter the screen position is used directly; otherwise it is
            // converted through the main camera into world space, with z set to 0.
            if (MainMenuStarter.getInstance() == null)
            {
                popup.transform.position = Input.mousePosition;
            }
            else
            {
                ppos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                popup.transform.position = new Vector3(ppos.x, ppos.y, 0);
            }
        }
    }
}
