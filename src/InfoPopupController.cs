/*
 * Fills and clears an information popup for one ship, friendly or enemy. Each ShowPopup call looks
 * up the ship's PlaneTemplate and writes its defect, health, name, class, range, turn angle and
 * ability icons into fixed UI slots. It then rebuilds the gun list: old gun rows are destroyed,
 * the ship's guns are grouped by gunId, and each group gets one instantiated GunInfoPrefab row.
 * The last ship and template stay stored after the popup closes. Other handlers read them through
 * States.infoPopupController, which Start sets.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using static Templates;
using static Abilities;

public class InfoPopupController : MonoBehaviour {
//General info
    public GameObject infoPopup;
    public GameObject nameText;
    public GameObject hpBarText;
    public GameObject hpBar;
    /// <summary>
    /// Fixed ability icon slots. Start and ShowPopup index slots 0 to 6, so this array needs at
    /// least seven entries.
    /// </summary>
    public GameObject[] abils;
    public GameObject defectText;

//Guns
    public GameObject gunsContainer;

//Upper helper text fields
    public Text speedText;
    public Text turnrateText;
    public Text class_text;

    /// <summary>
    /// Handler components cached from the matching abils slots, so ShowPopup can set ability ids
    /// without calling GetComponent each time.
    /// </summary>
    private InfoPopupAbilHandler[] abils_handlers = new InfoPopupAbilHandler[7];

    /// <summary>
    /// Loop counter field shared by both ShowPopup overloads. Start declares its own local i, which
    /// hides this field.
    /// </summary>
    private int i;

    private List<ShipAbility> abils_ship;

    private PlaneTemplate shipTemp;

    /// <summary>
    /// Holds the ship passed to the last ShowPopup, as either type; CurrentController exposes it.
    /// </summary>
    private UnityEngine.Object contr;

    /// <summary>
    /// Guns grouped by gunId. Each inner list is non-empty, and its first element's gunId is the
    /// group key that getAddingIndex compares against.
    /// </summary>
    private List<List<GunOnShuttle>> gunList = new List<List<GunOnShuttle>>();
    private GameObject gunInfoTmp;
    /// <summary>
    /// Scratch fields used only inside ShowPopup while grouping guns.
    /// </summary>
    private int ind;
    private List<GunOnShuttle> tempList;

    /// <summary>
    /// Registers this instance globally so that hover handlers such as InfoPopupNameHandler can
    /// reach CurrentTemplate. Then it caches one InfoPopupAbilHandler per ability slot.
    /// </summary>
    void Start () {
        States.infoPopupController = this;
        for ( int i = 0; i < 7; i++ ) {
            abils_handlers[i] = abils[i].GetComponent<InfoPopupAbilHandler>();
        }
    }

    public PlaneTemplate CurrentTemplate{
        get {
            return shipTemp;
        }
    }
    public UnityEngine.Object CurrentController{
        get {
            return contr;
        }
    }
    public void ShowPopup ( FriendlySpaceship ship ) {
        infoPopup.SetActive(true);

        contr = ship;

        // The defect line is shown only when the ship has one, and hidden otherwise, so text from
        // a previous ship never lingers.
        if (ship.getDefect() != null) {
            defectText.SetActive(true);
            defectText.GetComponent<Text>().text = "Defect: <color=\"red\">" + ship.getDefect().getName() + "</color>";
        } else {
            defectText.SetActive(false);
        }

        shipTemp = Templates.getInstance().getPlaneTemplate(ship.planeTemplateId);
        abils_ship = shipTemp.abilities;

        hpBarText.SetActive(true);
        // Shows current and maximum HP, and the bar size is their ratio. For example, 30 of 120 HP
        // gives the text "30/120" and a bar size of 0.25.
        hpBarText.GetComponent<Text>().text = ship.getHP().ToString() + '/' + shipTemp.hp.ToString();
        hpBar.GetComponent<Scrollbar>().size = (float)ship.getHP() / (float)shipTemp.hp;
        nameText.GetComponent<Text>().text = ship.ShipName;

        class_text.text = "<color=\"lightblue\">" + shipTemp.classname + "-class " + shipTemp.type + "</color>";

        // The template's abilities fill slots from 0 upward. A template with more than seven
        // abilities would index past the arrays.
        for ( i = 0; i < abils_ship.Count; i++ ) {
            abils[i].SetActive(true);
            abils[i].GetComponent<Image>().overrideSprite = AbilitiesIcons.getIcon((AbilityType)abils_ship[i].ID, false);
            abils_handlers[i].abilId = abils_ship[i].ID;
        }
        // Hides the unused slots from the top down. With 3 abilities, i runs 0 to 3 and
        // deactivates slots 6, 5, 4 and 3.
        for ( i = 0; i < 7 - abils_ship.Count; i++ ) {
            abils[6-i].SetActive(false);
        }

        speedText.text = shipTemp.maxRange.ToString();
        turnrateText.text = shipTemp.maxTurnAngle.ToString();

        // Unity destroys these children at the end of the frame, so the new rows are added while
        // the old ones still exist for that frame.
        foreach (Transform child in gunsContainer.transform) {
            GameObject.Destroy(child.gameObject);
        }

        gunList.Clear();
        // Groups guns by gunId in first-seen order. For example, ids 3, 5, 3 give the groups [3,3]
        // and [5].
        foreach (GunOnShuttle gos in ship.getGuns()) {
            ind = getAddingIndex(gos.gunId);
            if (ind == -1) {
                tempList = new List<GunOnShuttle>();
                tempList.Add(gos);
                gunList.Add(tempList);
            } else {
                gunList[ind].Add(gos);
            }
        }
        // One row per group; each GunInfoController receives the whole list of guns that share
        // that gunId.
        foreach (List<GunOnShuttle> lgos in gunList) {
            gunInfoTmp = GameObject.Instantiate(Templates.getInstance().GunInfoPrefab);
            gunInfoTmp.transform.SetParent(gunsContainer.transform);
            gunInfoTmp.GetComponent<GunInfoController>().AttachedGuns = lgos;
        }

    }
    /// <summary>
    /// Linear search over the groups, comparing each group's first gun. It returns the group index,
    /// or -1 when the list is empty or no group has that id.
    /// </summary>
    private int getAddingIndex ( int id ) {
        if ( gunList.Count == 0 ) {
            return -1;
        }
        for ( int i = 0; i < gunList.Count; i++ ) {
            if ( gunList[i][0].gunId == id ) {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Same steps as the friendly overload, except that the numeric HP text is hidden and each gun
    /// row's local scale is reset to 1.
    /// </summary>
    public void ShowPopup ( EnemySpaceship ship ) {
        infoPopup.SetActive(true);

        contr = ship;

        if (ship.getDefect() != null) {
            defectText.SetActive(true);
            defectText.GetComponent<Text>().text = "Defect: <color=\"red\">" + ship.getDefect().getName() + "</color>";
        } else {
            defectText.SetActive(false);
        }

        shipTemp = Templates.getInstance().getPlaneTemplate(ship.planeTemplateId);
        abils_ship = shipTemp.abilities;

        // For enemies only the bar fraction is shown; the numeric HP label is turned off.
        hpBarText.SetActive(false);
        hpBar.GetComponent<Scrollbar>().size = (float)ship.getHP() / (float)shipTemp.hp;
        nameText.GetComponent<Text>().text = ship.ShipName;

        class_text.text = "<color=\"lightblue\">" + shipTemp.classname + "-class " + shipTemp.type + "</color>";

        for ( i = 0; i < abils_ship.Count; i++ ) {
            abils[i].SetActive(true);
            abils[i].GetComponent<Image>().overrideSprite = AbilitiesIcons.getIcon((AbilityType)abils_ship[i].ID, false);
            abils_handlers[i].abilId = abils_ship[i].ID;
        }
        for ( i = 0; i < 7 - abils_ship.Count; i++ ) {
            abils[6-i].SetActive(false);
        }

        speedText.text = shipTemp.maxRange.ToString();
        turnrateText.text = shipTemp.maxTurnAngle.ToString();

        foreach (Transform child in gunsContainer.transform) {
            GameObject.Destroy(child.gameObject);
        }

        gunList.Clear();
        foreach (GunOnShuttle gos in ship.getGuns()) {
            ind = getAddingIndex(gos.gunId);
            if (ind == -1) {
                tempList = new List<GunOnShuttle>();
                tempList.Add(gos);
                gunList.Add(tempList);
            } else {
                gunList[ind].Add(gos);
            }
        }
        foreach (List<GunOnShuttle> lgos in gunList) {
            gunInfoTmp = GameObject.Instantiate(Templates.getInstance().GunInfoPrefab);
            gunInfoTmp.transform.SetParent(gunsContainer.transform);
            gunInfoTmp.GetComponent<GunInfoController>().AttachedGuns = lgos;
            gunInfoTmp.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Only deactivates the root object. contr and shipTemp keep the last ship's values, so
    /// CurrentTemplate still returns that ship's template.
    /// </summary>
    public void HidePopup () {
        infoPopup.SetActive(false);
    }
}
