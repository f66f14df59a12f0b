/*
 * Runs the fleet-selection screen shown before a campaign mission. Show builds a cost-sorted list
 * of offered ships and a row of empty slots sized to the level's ship count. Slot handlers call
 * UpdateFleet after each change, which re-totals points, ship count and bonuses, then refreshes
 * which ships can still be added and whether Start is shown. The current pick is shared through
 * SelectedShip, which the slot, list and panel handlers set and clear. Start must run before Show,
 * since it sets Instance and loads the prefabs, and StartButClick hands the chosen IDs to the next
 * scene through the static ShipIDsList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UObject = UnityEngine.Object;

public class FleetManager : MonoBehaviour
{

    /// <summary>
    /// Set in Start, so Instance is null until this component has started.
    /// </summary>
    private static FleetManager instance;

    private GameObject ADS_Container;

    /// <summary>
    /// Static so it survives the scene load. StartButClick fills it with one entry per slot,
    /// writing free slots as -4, and FleetSpawner reads it in order, so entry i lands on spawn
    /// point i.
    /// </summary>
    public static int[] ShipIDsList = null;

    /// <summary>
    /// Pairs a ship ID with its campaign cost so the offered list can be sorted cheapest first.
    /// </summary>
    public class ShipFPComparable : IComparable<ShipFPComparable>
    {
        public readonly int ID;
        public readonly int FPCost;
        public ShipFPComparable(int ID, int FPCost)
        {
            this.ID = ID;
            this.FPCost = FPCost;
        }

        /// <summary>
        /// Orders by FPCost ascending: cost 5 against cost 9 gives -1. Equal costs return 0, and
        /// List.Sort keeps no set order for them.
        /// </summary>
        public int CompareTo(ShipFPComparable other)
        {
            if (other.FPCost > this.FPCost)
            {
                return -1;
            }
            else if (other.FPCost < this.FPCost)
            {
                return 1;
            }
            return 0;
        }
    }

    public static FleetManager Instance
    {
        get { return instance; }
    }

    #region Info holders
    private InfoPopupAbilHandler[] abils_handlers = null;
    #endregion

    #region Containers
    private GameObject ship_container_prefab = null;
    private GameObject ship_slot_prefab = null;
    
    public GameObject ManageFleetPanel;
    public GameObject AvailableShipsContent;
    public Text SelectedShipsCount;
    public Text FleetPoints;
    public Text MissionName;

    public Text RankText;
    public Image RankImg;


    public GameObject SelectedShipsContent;
    #endregion

    #region Info
    /// <summary>
    /// Multiplier on the level's maxFleetPoints once the rewarded ad has paid out, rounded up: 23
    /// becomes 27.6, then 28.
    /// </summary>
    private const float ADS_COEFF = 1.2f;

    public GameObject SelYes;
    public GameObject SelNo;

    public Text Info_ShipClass;
    public Image Info_ShipIcon;
    public Text Info_ShipDesc;
    public Text Info_TechSpec;
    public Text Info_Cost;
    public GameObject[] Info_Abils;

    public GameObject Info_WeaponsContainer;

    public GameObject StartButton;

    private UObject selectedShip;

    public Scrollbar ScrollbarForGuns;

    public Scrollbar AvailableBar;

    public UObject SelectedShip
    {
        get { return selectedShip; }
        set { selectedShip = value; }
    }

    public GameObject AddRemoveButton;
    public Text AddRemoveButtonText;
    #endregion

    private GameObject ship_container_temp = null;

    private List<AvailableShipHandler> available_ships = new List<AvailableShipHandler>();
    private List<ShipSlotHandler> ship_slots = new List<ShipSlotHandler>();
    private Templates.LevelInfo lvl_info = null;

    private int current_level;

    private int currank;

    private List<int> for_swap = new List<int>();

    private bool adsShowed = false;

    /// <summary>
    /// One inner list per distinct gunId of the ship on display; each becomes one weapon info
    /// panel.
    /// </summary>
    private List<List<Templates.GunOnShuttle>> gunList = new List<List<Templates.GunOnShuttle>>();

    private GameObject gunInfoTmp = null;
    private List<ShipFPComparable> ships = null;


    #region Logic data
    private int currentFleetPoints = 0;
    private int currentSelectedShipsCount = 0;

    /// <summary>
    /// Sum of FPBonus over ships now in slots. It is added to the cap, so placing a bonus ship lets
    /// the fleet spend more.
    /// </summary>
    public int FPBonus = 0;
    #endregion

    #region Start/stop
    // Use this for initialization
    void Start()
    {
        instance = this;

        ship_container_prefab = Resources.Load<GameObject>("ships_icons/ship_container");
        ship_slot_prefab = Resources.Load<GameObject>("ships_icons/ship_slot");

        abils_handlers = new InfoPopupAbilHandler[7];
        // Info_Abils needs at least seven entries; ShowInfo also works with exactly seven ability
        // icons.
        for (int i = 0; i < 7; i++)
        {
            abils_handlers[i] = Info_Abils[i].GetComponent<InfoPopupAbilHandler>();
        }

        (AvailableShipsContent.transform as RectTransform).offsetMax -= new Vector2(30, 0);
        (SelectedShipsContent.transform as RectTransform).offsetMax -= new Vector2(30, 0);

        // The ad offer is created once under the panel. Its first child's button starts a rewarded
        // video, and the reward arrives in ADS_Reward.
        ADS_Container = Instantiate(Templates.getInstance().FP_AD_Container, ManageFleetPanel.transform);
        ADS_Container.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(ADS_Button_click);
    }

    void OnDestroy()
    {

    }
    #endregion

    #region ADs

    private void ADS_Button_click()
    {
        IronSource.Agent.showRewardedVideo();
    }

    /// <summary>
    /// Marks the bonus as earned and rebuilds the screen for the same level. That raises the cap
    /// and hides the ad offer, but also empties any slots already filled.
    /// </summary>
    private void ADS_Reward(IronSourcePlacement place)
    {
        adsShowed = true;
        Show(lastShowedLevel);
    }
    #endregion

    /// <summary>
    /// Kept so ADS_Reward can rebuild the screen for the same level.
    /// </summary>
    private int lastShowedLevel;

    #region Main logic
    public void Show(int level)
    {
        lastShowedLevel = level;

        if (MainMenuStarter.getInstance() != null)
        {
            MainMenuStarter.getInstance().missionsMenu.SetActive(false);
        }


        // The reward handler is added again on every Show, after the event's callbacks are
        // cleared.
        IronSourceEvents.ClearCallbacks();
        IronSourceEvents.onRewardedVideoAdRewardedEvent += ADS_Reward;
        // The offer appears only when selectedLevel is not 0, the bonus has not been earned yet,
        // and a video is ready.
        ADS_Container.SetActive(States.selectedLevel != 0 && !adsShowed && IronSource.Agent.isRewardedVideoAvailable());

        AddRemoveButton.SetActive(false);

        //reset status
        currentFleetPoints = 0;
        currentSelectedShipsCount = 0;
        FPBonus = 0;
        ship_slots.Clear();
        if (ships == null)
        {
            ships = new List<ShipFPComparable>();
        }
        ships.Clear();
        available_ships.Clear();

        ManageFleetPanel.SetActive(true);

        // level is an index into the campaign's level list; the value stored is the level ID used
        // for Templates lookups.
        current_level = States.currentCampaign.levels[level];

        // -1 is the fallback when no rank is saved for this campaign, and in that case the
        // campaign's defaultRank is shown.
        currank = CloudSavedGames.getInstance().GetInt("rank" + States.currentCampaign.id + "Campaign", -1);

        
        if (currank == -1)
        {
            RankText.text = Templates.getInstance().getRank(States.currentCampaign.defaultRank).name;
            RankImg.overrideSprite = Templates.getInstance().getRank(States.currentCampaign.defaultRank).img;
        }
        else
        {
            RankText.text = Templates.getInstance().getRank(currank).name;
            RankImg.overrideSprite = Templates.getInstance().getRank(currank).img;
        }

        lvl_info = Templates.getInstance().getLevel(current_level);
        MissionName.text = "Mission " + lvl_info.num +": "+ lvl_info.levelName;
        
        SelectedShipsCount.text = "(0 / " + lvl_info.ships_count + ")";
        // The cap is ceil(maxFleetPoints, times ADS_COEFF after an ad) plus FPBonus;
        // UpdateAvailability and AddShip test against the same figure. For example, max 25 with
        // the ad gives 30.
        FleetPoints.text = "Fleet points: 0 / " + (Mathf.CeilToInt(adsShowed ? lvl_info.maxFleetPoints * ADS_COEFF : lvl_info.maxFleetPoints) + FPBonus);

        //clean containers
        foreach (Transform _ in AvailableShipsContent.transform)
        {
            Destroy(_.gameObject);
        }

        //create available ship list

        for (int i = 0; i < lvl_info.ships_available.Length; i++)
        {
            ships.Add(new ShipFPComparable(lvl_info.ships_available[i], Templates.getInstance().getPlaneTemplate(lvl_info.ships_available[i]).campaignCost));
        }

        // Sorting before the icons are created puts the cheapest ship first in the list.
        ships.Sort();

        for (int i = 0; i < ships.Count; i++)
        {
            ship_container_temp = Instantiate<GameObject>(ship_container_prefab);
            ship_container_temp.transform.SetParent(AvailableShipsContent.transform);
            ship_container_temp.GetComponent<AvailableShipHandler>().ShipID = ships[i].ID;
            ship_container_temp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // Icons are loaded by ship ID under ships_icons, so every offered ID needs a sprite of
            // that name.
            ship_container_temp.GetComponent<AvailableShipHandler>().content_img.overrideSprite = Resources.Load<Sprite>("ships_icons/" + ships[i].ID);
            available_ships.Add(ship_container_temp.GetComponent<AvailableShipHandler>());
        }
        
        //контейнеры под выбранные корабли
        foreach (Transform _ in SelectedShipsContent.transform)
        {
            Destroy(_.gameObject);
        }

        // One empty slot per allowed ship. These make up ship_slots, so the slot count caps the
        // fleet size.
        for (int i = 0; i < lvl_info.ships_count; i++)
        {
            ship_container_temp = Instantiate<GameObject>(ship_slot_prefab);
            ship_container_temp.transform.SetParent(SelectedShipsContent.transform);
            ship_container_temp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            ship_slots.Add(ship_container_temp.GetComponent<ShipSlotHandler>());
        }
        UpdateFleet();
        UpdateStartButton();
    }

    /// <summary>
    /// Rebuilds the totals from scratch by scanning the occupied slots, so any slot change only
    /// needs this one call. Example: max 23 with the ad, and ships costing 10 and 8 with bonuses 0
    /// and 4, gives 18 / 32, because ceil(27.6) = 28 and 28 + 4 = 32.
    /// </summary>
    public void UpdateFleet()
    {
        currentFleetPoints = 0;
        currentSelectedShipsCount = 0;
        FPBonus = 0;
       foreach (ShipSlotHandler slot in ship_slots)
        {
            if (!slot.IsFree)
            {
                currentSelectedShipsCount++;
                currentFleetPoints += slot.ShipCost;
                FPBonus += slot.ShipFPBonus;
            }
        }

        SelectedShipsCount.text = "(" + currentSelectedShipsCount + " / " + lvl_info.ships_count + ")";
        FleetPoints.text = "Fleet points: " + currentFleetPoints + " / " + (Mathf.CeilToInt(adsShowed ? lvl_info.maxFleetPoints * ADS_COEFF : lvl_info.maxFleetPoints) + FPBonus);
        UpdateAvailability();
        UpdateStartButton();
    }

    /// <summary>
    /// Acts on the current pick. An offered ship goes to the first free slot through AddShip. A
    /// slotted ship is freed, which re-runs UpdateFleet, and then the pick is cleared and the info
    /// hidden. Types are matched exactly, not through inheritance.
    /// </summary>
    public void AddRemoveClick()
    {
        if (SelectedShip != null)
        {
            if (SelectedShip.GetType() == typeof(AvailableShipHandler))
            {
                AddShip(((AvailableShipHandler)SelectedShip).ShipID);
            }
            else if (SelectedShip.GetType() == typeof(ShipSlotHandler))
            {
                ((ShipSlotHandler)SelectedShip).Free();
                if (FleetManager.Instance.SelectedShip != null)
                {
                    if (FleetManager.Instance.SelectedShip.GetType() == typeof(AvailableShipHandler))
                    {
                        (FleetManager.Instance.SelectedShip as AvailableShipHandler).Unselect();
                    }

                    if (FleetManager.Instance.SelectedShip.GetType() == typeof(ShipSlotHandler))
                    {
                        (FleetManager.Instance.SelectedShip as ShipSlotHandler).Unselect();
                    }

                    FleetManager.Instance.SelectedShip = null;
                }
                HideInfo();
            }
        }

    }

    /// <summary>
    /// Coroutine that waits f seconds of scaled game time and then runs a.
    /// </summary>
    IEnumerator WaitSecs(float f, System.Action a)
    {
        yield return new WaitForSeconds(f);
        a();
    }

    /// <summary>
    /// Copies the slot contents into ShipIDsList, then shows the loading screen and the fade. The
    /// level is loaded only after FADE_TIME, so the fade can finish first.
    /// </summary>
    public void StartButClick()
    {
        //Create IDs list
        ShipIDsList = new int[ship_slots.Count];
        for (int i = 0; i < ShipIDsList.Length; i++)
        {
            if (ship_slots[i].IsFree)
            {
                ShipIDsList[i] = -4;
            }
            else
            {
                ShipIDsList[i] = ship_slots[i].ShipID;
            }
        }

        GamePhaseController.showLoading();

        Fader.Instance.Show();

        StartCoroutine(WaitSecs(Fader.FADE_TIME, delegate() { GameStorage.getInstance().loadLevel(States.selectedLevel); }));
    }

    private void UpdateStartButton()
    {
        // Start needs at least one ship placed; a full fleet is not required.
        StartButton.SetActive((currentSelectedShipsCount > 0));
    }

    /// <summary>
    /// An offered ship is greyed out when the slots are full or when its cost would push the total
    /// past the cap. With a cap of 30 and 22 spent, a ship costing 8 stays available (30 is not
    /// over the cap) and one costing 9 does not.
    /// </summary>
    private void UpdateAvailability()
    {
        foreach (AvailableShipHandler ship in available_ships)
        {
            if ((currentSelectedShipsCount >= lvl_info.ships_count) || (ship.ShipCost + currentFleetPoints > (Mathf.CeilToInt(adsShowed ? lvl_info.maxFleetPoints * ADS_COEFF : lvl_info.maxFleetPoints) + FPBonus)))
            {
                ship.SetAvailable(false);
            }
            else
            {
                ship.SetAvailable(true);
            }
        }
    }

    /// <summary>
    /// Returns the first free slot in slot order, or null when all are taken. HasFreeSlots makes
    /// the same scan but returns only whether one exists.
    /// </summary>
    public ShipSlotHandler FreeSlot
    {
        get
        {
            foreach (ShipSlotHandler slot in ship_slots)
            {
                if (slot.IsFree)
                {
                    return slot;
                }
            }
            return null;
        }
    }

    public bool HasFreeSlots
    {
        get
        {
            foreach (ShipSlotHandler slot in ship_slots)
            {
                if (slot.IsFree)
                {
                    return true;
                }
            }
            return false;
        }
    }

    private ShipSlotHandler slot_tmp;
    /// <summary>
    /// Fills the first free slot if the ship's cost fits under the cap. With no free slot, or a
    /// cost too high, it does nothing. AssignShip then calls back into UpdateFleet.
    /// </summary>
    public void AddShip(int id)
    {
        
        if (((slot_tmp = FreeSlot) == null))
            return;


        if (Templates.getInstance().getPlaneTemplate(id).campaignCost + currentFleetPoints <= (Mathf.CeilToInt(adsShowed ? lvl_info.maxFleetPoints * ADS_COEFF : lvl_info.maxFleetPoints) + FPBonus))
        {
            slot_tmp.AssignShip(id);
        }
    }

    /// <summary>
    /// Places the ship into the given slot, using the same cap test as the other overload.
    /// </summary>
    public void AddShip(int id, ShipSlotHandler slot)
    {
        if (Templates.getInstance().getPlaneTemplate(id).campaignCost + currentFleetPoints <= (Mathf.CeilToInt(adsShowed ? lvl_info.maxFleetPoints * ADS_COEFF : lvl_info.maxFleetPoints) + FPBonus))
        {
            slot.AssignShip(id);
        }
    }
    #endregion

    #region Info
    private List<Templates.GunOnShuttle> tempList = null;
    /// <summary>
    /// Finds the group whose first gun has this gunId, or returns -1 for an ID not seen yet.
    /// </summary>
    private int getAddingIndex(int id)
    {
        if (gunList.Count == 0)
        {
            return -1;
        }

        for (var i = 0; i < gunList.Count; i++)
        {
            if (gunList[i][0].gunId == id)
            {
                return i;
            }
        }
        return -1;
    }

    private Templates.PlaneTemplate info_planeTemplate;
    private int ind;

    /// <summary>
    /// SelectedShip must be set before this call, since its type picks the button label. Add is
    /// shown only for an offered ship still marked available; Remove is always shown for a slot.
    /// </summary>
    public void ShowInfo(int id)
    {
        if (SelectedShip.GetType() == typeof(AvailableShipHandler))
        {
            if (((AvailableShipHandler)SelectedShip).IsAvailable)
            {
                AddRemoveButtonText.text = "Add";
                AddRemoveButton.SetActive(true);
            }
            else
            {
                AddRemoveButton.SetActive(false);
            }

        }
        else if (SelectedShip.GetType() == typeof(ShipSlotHandler))
        {
            AddRemoveButtonText.text = "Remove";
            AddRemoveButton.SetActive(true);
        }

        SelNo.SetActive(false);
        info_planeTemplate = Templates.getInstance().getPlaneTemplate(id);

        Info_ShipClass.text = "<color=\"lightblue\">" + info_planeTemplate.classname + "-class " + info_planeTemplate.type + "</color>";
        Info_ShipIcon.overrideSprite = Resources.Load<Sprite>("ships_icons/" + id);
        if (info_planeTemplate.HaveFPBonus)
        {
            Info_ShipDesc.text = "<size=13><color=lightblue>Fleet Points Bonus: " + info_planeTemplate.FPBonus + "</color></size>\n\n<size=13>Description:</size>\n\n" + info_planeTemplate.description;
        }
        else
        {
            Info_ShipDesc.text = "<size=13>Description:</size>\n\n" + info_planeTemplate.description;
        }
        

        Info_TechSpec.text = "\n<size=13>Tech specs:</size>\n\nHP: " + info_planeTemplate.hp + "\nSpeed: " + info_planeTemplate.maxRange + "\nTurn rate: " + info_planeTemplate.maxTurnAngle;
        Info_Cost.text = "Cost: " + info_planeTemplate.campaignCost + "\n";

        // Ability icons fill from index 0, and the loop below hides the unused ones at the end.
        for (int i = 0; i < info_planeTemplate.abilities.Count; i++)
        {
            Info_Abils[i].SetActive(true);
            Info_Abils[i].GetComponent<Image>().overrideSprite = Templates.AbilitiesIcons.getIcon((Abilities.AbilityType)info_planeTemplate.abilities[i].ID, false);
            abils_handlers[i].abilId = info_planeTemplate.abilities[i].ID;
        }

        // With 3 abilities, j runs from 0 to 3 and hides icons 6, 5, 4 and 3.
        for (int j = 0; j < 7 - info_planeTemplate.abilities.Count; j++)
        {
            Info_Abils[6 - j].SetActive(false);
        }

        //destroy old
        foreach (Transform _ in Info_WeaponsContainer.transform)
        {
            Destroy(_.gameObject);
        }

        gunList.Clear();

        //create new weapons info containers
        foreach (Templates.GunOnShuttle guni in info_planeTemplate.guns)
        {
            ind = getAddingIndex(guni.gunId);

            if (ind == -1)
            {
                tempList = new List<Templates.GunOnShuttle>();
                tempList.Add(guni);
                gunList.Add(tempList);
            }
            else
            {
                gunList[ind].Add(guni);
            }
        }



        foreach (List<Templates.GunOnShuttle> guns in gunList)
        {
            gunInfoTmp = Instantiate<GameObject>(Templates.getInstance().GunInfoPrefab);
            gunInfoTmp.transform.SetParent(Info_WeaponsContainer.transform);
            gunInfoTmp.GetComponent<GunInfoController>().AttachedGuns = guns;
            gunInfoTmp.GetComponent<GunInfoController>().bar = ScrollbarForGuns;
            gunInfoTmp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }

        SelYes.SetActive(true);
    }

    /// <summary>
    /// Switches the details view back to the no-selection view and hides Add/Remove.
    /// </summary>
    public void HideInfo()
    {
        AddRemoveButton.SetActive(false);
        SelYes.SetActive(false);
        SelNo.SetActive(true);
    }
    #endregion

    #region Hide
    /// <summary>
    /// Clears the ad bonus so the next mission starts without it. If no main menu is present in the
    /// scene, it fades and loads the gui scene; otherwise it closes the panel and returns to
    /// campaign selection.
    /// </summary>
    public void Hide()
    {
        adsShowed = false;
        if (MainMenuStarter.getInstance() == null)
        {
            Fader.Instance.Show(delegate () { SceneManager.LoadScene("gui"); });
        }
        else
        {
            ManageFleetPanel.SetActive(false);
            MainMenuStarter.getInstance().selectCampaign(States.currentCampaign);
        }
    }
    #endregion

}
