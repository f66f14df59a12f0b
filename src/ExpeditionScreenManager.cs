/*
 * Drives the expedition mode's menu UI by moving between three screens: main, hangar and warp-in.
 * SwitchScreen hides the outgoing screen's panel, shows the new one and rebuilds its contents. The
 * main screen shows rank, XP, credits and the battle picked in a toggle group. The hangar screen
 * buys and sells ships through ExpeditionMode and saves the fleet after each change. The warp-in
 * screen moves fleet ships into WARPIN_Slots under a fleet point limit, then copies the slots into
 * PlayerFleetSetup and loads the battle. ShowInfo and HideInfo fill the shared info panels from
 * SelectedShip (hangar) or SelectedShipW (warp-in), so the caller must set those first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Templates;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using IAP;
using static Abilities;

/// <summary>
/// Needs a MainMenuController on the same GameObject, which Start fetches. It also uses the
/// scene-wide ExpeditionMode, Templates and IAP.InAppManager instances. The public fields are UI
/// references set in the inspector, and the WARPIN_ ones mirror the hangar panel for the warp-in
/// screen.
/// </summary>
public class ExpeditionScreenManager : MonoBehaviour {
    public GameObject Panel;
    public Text RankText;
    public Image RankImg;
    public Scrollbar XP_Bar;
    public Text XP_Text;
    public Text MoneyText;
    public Text StageText;
    public ToggleGroup BattleTogglesGroup;
    public Text BattleInfoCaption;
    public GameObject BattleInfoNoDescLabel;
    public GameObject BattleInfoShipsContainer;
    public GameObject PerksCountLabel; 
    public GameObject PerksContainer;
    public GameObject WarpInButton;
    public GameObject MainScreen;
    public GameObject HangarScreen;
    public GameObject HangarButton;
    public GameObject ShopShipsContainer;
    public GameObject SelYes;
    public GameObject SelNo;
    public GameObject AddRemoveButton;
    public Text AddRemoveButtonText;
    public GameObject LostScreen;
    public Scrollbar ScrollbarForGuns;
    public Text Info_ShipClass;
    public Image Info_ShipIcon;
    public Text Info_ShipDesc;
    public Text Info_TechSpec;
    public Text Info_Cost_text;
    /// <summary>
    /// Needs at least seven entries, because Start reads indices 0 to 6 and ShowInfo hides unused
    /// icons counting down from index 6.
    /// </summary>
    public GameObject[] Info_Abils;
    public GameObject Info_WeaponsContainer;
    public GameObject HangarContainer;
    public Scrollbar BarForAdaptersSale;
    public Scrollbar BarForAdaptersHangar;
    public GameObject NameInput;
    public ExpeditionShipNameInputField NameInputScript;
    public GameObject WarpInScreen;
    public GameObject WarpInHangarContainer;
    public Scrollbar BarForWarpIn;
    public GameObject WARPIN_SelYes;
    public GameObject WARPIN_SelNo;
    public Text WARPIN_Info_ShipClass;
    public Image WARPIN_Info_ShipIcon;
    public Text WARPIN_Info_ShipDesc;
    public Text WARPIN_Info_TechSpec;
    public Text WARPIN_Info_Cost_text;
    /// <summary>
    /// Same seven-entry rule as Info_Abils, for the warp-in info panel.
    /// </summary>
    public GameObject[] WARPIN_Info_Abils;
    public GameObject WARPIN_Info_WeaponsContainer;
    public GameObject WARPIN_AddRemoveButton;
    public Text WARPIN_AddRemoveButtonText;
    public Scrollbar WARPIN_Info_Bar;
    public Scrollbar WARPIN_Hangar_Bar;
    public Text WARPIN_NameText;
    /// <summary>
    /// WARPIN_BattleButtonCallback reads indices 0 to 14, so this array needs at least 15 slots.
    /// </summary>
    public ExpeditionWarpInSlot[] WARPIN_Slots;
    public Text WARPIN_FPLabel;
    public Text WARPIN_BattleInfoCaption;
    public GameObject WARPIN_BattleInfoNoDescLabel;
    public GameObject WARPIN_BattleInfoShipsContainer;
    public GameObject WARPIN_PerksCountLabel;
    public GameObject WARPIN_PerksContainer;
    public GameObject WARPIN_BattleButton;
    public GameObject ResettingDataPanel;

    private MainMenuController main_menu_cont;
    private GameObject AD_Container;
    /// <summary>
    /// Static, so the value outlives any single instance of this component; ADS_Rewarded sets it
    /// from CurrentBattleNum.
    /// </summary>
    static int battle_index_before_ads;
    /// <summary>
    /// Scratch reference for the ship built in BuyShip; it is the same object that gets added to
    /// the fleet list.
    /// </summary>
    ExpeditionStorage.ExpeditionShip s_t;
    /// <summary>
    /// Rebuilt on each purchase from the names of every current fleet ship before a new name is
    /// drawn.
    /// </summary>
    List<string> ReservedNames = new List<string>();
    /// <summary>
    /// Fleet ships not yet placed in a warp-in slot. Each ship sits either here or in a slot, and
    /// the add and remove methods move it between them.
    /// </summary>
    List<ExpeditionStorage.ExpeditionShip> warp_in_hangar = new List<ExpeditionStorage.ExpeditionShip>();
    /// <summary>
    /// Total campaignCost of the occupied warp-in slots. WARPIN_RefreshFPCost recomputes it and
    /// FillWarpInHangarContainer zeroes it.
    /// </summary>
    int _fp_temp;

    /// <summary>
    /// Only requests the video; the reward arrives later through ADS_Rewarded, which Show
    /// subscribes to the IronSource reward event.
    /// </summary>
    private void ADS_Button_Click()
    {
        IronSource.Agent.showRewardedVideo();
    }

    /// <summary>
    /// Sets AdWatched so SwitchScreen keeps the ad button hidden on later warp-in visits until the
    /// main screen clears the flag. It also redraws the warp-in hangar straight away.
    /// </summary>
    private void ADS_Rewarded(IronSourcePlacement place)
    {
        battle_index_before_ads = CurrentBattleNum;
        ExpeditionMode.Instance.AdWatched = true;
        AD_Container.SetActive(false); RefreshWarpinData();
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Builds the ad button, resumes the expedition when coming back from a battle, publishes the
    /// singleton and caches the ability handlers. ShowInfo depends on the handler arrays built
    /// here.
    /// </summary>
    void Start() {
        

        // все это нужно только для того, чтобы добавить кнопочку просмотра рекламы в экран настройки варпинга

        AD_Container = Instantiate(Templates.getInstance().FP_AD_Container,
                                   FreeWarpInSlot.transform.parent.parent);

        // Pivot and anchors go to bottom centre, the container is widened to 185, its second child
        // narrowed to 105, and the whole thing sits 10 right and 25 up from that anchor.
        AD_Container.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0);
        AD_Container.GetComponent<RectTransform>().sizeDelta = new Vector2(185f, AD_Container.GetComponent<RectTransform>().sizeDelta.y);
        AD_Container.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(105f, AD_Container.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.y);
        AD_Container.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
        AD_Container.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0);
        AD_Container.GetComponent<RectTransform>().anchoredPosition = new Vector2(10f, 25f);

        // Child 0 of the prefab must carry the Button that starts the rewarded video.
        AD_Container.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(ADS_Button_Click);



		// The flag is cleared inside this branch, so the expedition panel reopens automatically
		// only once per return.
		if (States.BackToExpedition) {
            // From stage 4 on, only the grind battle (number 4) is open without the DLC, and
            // owning nothing sends the view to the main screen.
            if (ExpeditionMode.Instance.CurrentStageNum > 3 && ExpeditionMode.Instance.currentBattleNum != 4)
            {

                if (!IAP.InAppManager.Instance.IsOwned("expeditions_dlc"))
                {
                    SwitchScreen(ExpeditionCurrentScreen.MAIN);
                }
            }

                Show ();
			States.BackToExpedition = false;

		}

        instance = this;
        main_menu_cont = GetComponent<MainMenuController>();
        // Seven handlers, one per ability icon slot that ShowInfo can fill.
        abils_handlers = new InfoPopupAbilHandler[7];
        for (int i = 0; i < 7; i++)
        {
            abils_handlers[i] = Info_Abils[i].GetComponent<InfoPopupAbilHandler>();
        }

        WARPIN_abils_handlers = new InfoPopupAbilHandler[7];
        for (int i = 0; i < 7; i++)
        {
            WARPIN_abils_handlers[i] = WARPIN_Info_Abils[i].GetComponent<InfoPopupAbilHandler>();
        }
    }

    /// <summary>
    /// Redraws the header from ExpeditionMode, then the battle info and the hangar. For example,
    /// CurrentXP 150 with NextRank.XP 200 shows "150 / 200" and a bar size of 0.75, and XP above
    /// the threshold clamps the bar to 1.
    /// </summary>
    public void UpdateData() {
        RankText.text = ExpeditionMode.Instance.CurrentRank.Name;
        RankImg.overrideSprite = ExpeditionMode.Instance.CurrentRank.Img;
        XP_Text.text = ExpeditionMode.Instance.CurrentXP + " / " + ExpeditionMode.Instance.NextRank.XP;
        XP_Bar.size = Mathf.Clamp01(((float)ExpeditionMode.Instance.CurrentXP / (float)ExpeditionMode.Instance.NextRank.XP));
        MoneyText.text = ExpeditionMode.Instance.CurrentMoney.ToString();
        StageText.text = "Stage #" + ExpeditionMode.Instance.CurrentStageNum;
        UpdateBattleInfo();
        UpdateHangar();
    }

    /// <summary>
    /// Turns true as soon as one slot holds a ship; WARPIN_RefreshFPCost uses it to decide whether
    /// the battle button can appear.
    /// </summary>
    public bool HaveBusyWarpInSlot{
        get{
            foreach (ExpeditionWarpInSlot es in WARPIN_Slots){
                if (!es.IsFree){
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Returns the first slot in array order that is both free and available. It returns null when
    /// the array is null, empty or has no such slot.
    /// </summary>
    public ExpeditionWarpInSlot FreeWarpInSlot{
        get{
            if (WARPIN_Slots == null)
            {
                return null;
            }
            if (WARPIN_Slots.Length == 0){
                return null;
            }
            foreach (ExpeditionWarpInSlot es in WARPIN_Slots){
                if (es.IsFree && es.Available){
                    return es;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Branches on the exact runtime type of the selection, because GetType is compared rather than
    /// tested with is, so subclasses of either adapter match neither branch. A shop entry buys a
    /// new ship from its template. A hangar entry sells its ship and clears the selection and info
    /// panel.
    /// </summary>
    public void BuySellButtonCallback(){
        if (SelectedShip != null){
            if (SelectedShip.GetType() == typeof(ExpeditionShipForSaleAdapter)){
                BuyShip(((ExpeditionShipForSaleAdapter)SelectedShip).ShipTemp);
            }else if (SelectedShip.GetType() == typeof(ExpeditionHangarShipAdapter)){
                SellShip(((ExpeditionHangarShipAdapter)SelectedShip).Ship);
                SelectedShip = null;
                HideInfo();
            }
        }
    }

    public void ShowResettingDataPanel()
    {
        ResettingDataPanel.SetActive(true);
    }

    public void HideResettingDataPanel()
    {
        ResettingDataPanel.SetActive(false);
    }

    /// <summary>
    /// The fleet is emptied and saved before SwitchScreen, so the main screen's loss check sees an
    /// empty fleet when it runs.
    /// </summary>
    public void EraseData()
    {
        ExpeditionMode.Instance.ResetExpeditionsData();
        ExpeditionMode.Instance.PlayersFleetList.Clear();
        ExpeditionMode.Instance.WritePlatersFleet();
        SwitchScreen(ExpeditionCurrentScreen.MAIN);

        HideResettingDataPanel();
        SettingsController.Hide();
    }

    /// <summary>
    /// SpendCredits decides whether the purchase goes through, and on false nothing changes. On
    /// success a new ship is built from the template's ID rather than adding the shop's template
    /// object itself, so each bought ship is a separate entry.
    /// </summary>
    public void BuyShip(ExpeditionStorage.ExpeditionShip s){
        if (ExpeditionMode.Instance.SpendCredits(s.Cost))
        {
            s_t = new ExpeditionStorage.ExpeditionShip(s.ID);
            // Every current fleet name is passed to ReserveNames before GetNameFriendly draws a
            // name for the new ship.
            ReservedNames.Clear();
            foreach (ExpeditionStorage.ExpeditionShip ps in ExpeditionMode.Instance.PlayersFleetList){
                ReservedNames.Add(ps.ShipName);
            }
            ShipNamesManager.GetInstance().ReserveNames(ReservedNames);
            s_t.ShipName = ShipNamesManager.GetInstance().GetNameFriendly();
            ShipNamesManager.GetInstance().Reset();
            ExpeditionMode.Instance.PlayersFleetList.Add(s_t);
            // Each purchase is saved at once. UpdateData also rebuilds the hangar, and
            // RefreshShopAvailable then re-rates every shop entry against the new credits and
            // fleet size.
            ExpeditionMode.Instance.WritePlatersFleet();
            UpdateHangar();
            UpdateData();
            RefreshShopAvailable();
        }
    }

    /// <summary>
    /// Only a ship that is actually removed from the fleet earns a refund. The refund is half of
    /// Cost with integer division, so a Cost of 75 pays back 37.
    /// </summary>
    public void SellShip(ExpeditionStorage.ExpeditionShip s){
        if (ExpeditionMode.Instance.PlayersFleetList.Remove(s)){
            ExpeditionMode.Instance.EarnCredits(s.Cost / 2);
            ExpeditionMode.Instance.WritePlatersFleet();
            UpdateHangar();
            UpdateData();
            RefreshShopAvailable();
            // A player who owns no ship and cannot afford the cheapest one has lost. Switching to
            // main shows LostScreen and resets the expedition data.
            if (ExpeditionMode.Instance.CurrentMoney < ExpeditionStorage.MinCost() 
                && ExpeditionMode.Instance.PlayersFleetList.Count == 0)
            {
                SwitchScreen(ExpeditionCurrentScreen.MAIN);
            }
        }
    }

    /// <summary>
    /// Fills the first free slot only if the ship's campaignCost still fits under PlayerFpLimit.
    /// For example, with _fp_temp 8, cost 3 and limit 10, 11 is over 10, so the ship stays in the
    /// hangar.
    /// </summary>
    public void WARPIN_AddShipToBattle(ExpeditionStorage.ExpeditionShip sh){
        if (FreeWarpInSlot != null && _fp_temp + sh.Template.campaignCost <= ExpeditionMode.Instance.PlayerFpLimit){
            FreeWarpInSlot.AssignShip(sh);
            warp_in_hangar.Remove(sh);
            RefreshWarpinData();
        }
    }

    /// <summary>
    /// Variant for a specific target slot, using the same cost check. It returns whether the ship
    /// was placed, so the caller can react when it was not.
    /// </summary>
    public bool WARPIN_AddShipToBattle(ExpeditionStorage.ExpeditionShip sh, ExpeditionWarpInSlot slot)
    {
        if (slot.IsFree && _fp_temp + sh.Template.campaignCost <= ExpeditionMode.Instance.PlayerFpLimit){
            slot.AssignShip(sh);
            warp_in_hangar.Remove(sh);
            RefreshWarpinData();
            return true;
        }
        return false;
    }

    public int CurrentFP {
        get {
            return _fp_temp;
        }
    }

    /// <summary>
    /// No limit check is needed, because removing a ship can only lower the fleet point total. The
    /// ship goes back into warp_in_hangar for the rebuild.
    /// </summary>
    public void WARPIN_RemoveShipToBattle(ExpeditionStorage.ExpeditionShip sh, ExpeditionWarpInSlot slot){
        slot.Free();
        warp_in_hangar.Add(sh);
        RefreshWarpinData();
    }

    /// <summary>
    /// Recomputes fleet points first, then rebuilds one hangar entry per unplaced ship, sorted by
    /// FPComparsion. Unity's Destroy takes effect at the end of the frame, so the old children are
    /// gone only after this call.
    /// </summary>
    public void RefreshWarpinData(){
        if (WarpInHangarContainer.transform.childCount > 0){
            foreach(Transform t in WarpInHangarContainer.transform){
                Destroy(t.gameObject);
            }
        }
        WARPIN_RefreshFPCost();
        warp_in_hangar.Sort(ExpeditionStorage.ExpeditionShip.FPComparsion);
        for (int i =0; i < warp_in_hangar.Count; i++){
            battleInfo_unit_temp = Instantiate(Templates.getInstance().Expeditions_WarpInHangarShip);
            battleInfo_unit_temp.transform.SetParent(WarpInHangarContainer.transform);
            // SetParent keeps world scale by default, so local scale is reset to 1 under the
            // canvas.
            battleInfo_unit_temp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            battleInfo_unit_temp.GetComponent<ExpeditionWarpInHangarShip>().ShipTemp = warp_in_hangar[i];
        }
    }

    /// <summary>
    /// Rebuilds both the FP bonus and the total from scratch on every call, so repeated adds and
    /// removes cannot drift. For example, slotted ships costing 4 and 5, one with FPBonus 2, give
    /// _fp_temp 9 and bonus 2, and the battle button shows only if 9 is within PlayerFpLimit, which
    /// is read after the bonus is set.
    /// </summary>
    public void WARPIN_RefreshFPCost(){
        ExpeditionMode.Instance.PlayerFpLimitBonus = 0;
        _fp_temp = 0;
        foreach (ExpeditionWarpInSlot es in WARPIN_Slots){
            if (!es.IsFree){
                if (es.ShipTemp.Template.HaveFPBonus){
                    ExpeditionMode.Instance.PlayerFpLimitBonus += es.ShipTemp.Template.FPBonus;
                }
                _fp_temp += es.ShipTemp.Template.campaignCost;
            }
        }
        WARPIN_BattleButton.SetActive(HaveBusyWarpInSlot && _fp_temp <= ExpeditionMode.Instance.PlayerFpLimit);
        WARPIN_FPLabel.text = "Fleet points: " + _fp_temp + " / " + ExpeditionMode.Instance.PlayerFpLimit;
    }

    /// <summary>
    /// A selected slot means remove and a selected hangar entry means add, so a selection must
    /// exist when this runs. Afterwards the panel is hidden and the entry's highlight cleared with
    /// Unselect before the selection is dropped.
    /// </summary>
    public void WARPIN_AddRemoveButtonCallback(){
        if (SelectedShipW.GetType() == typeof(ExpeditionWarpInSlot)){
            WARPIN_RemoveShipToBattle(((ExpeditionWarpInSlot)SelectedShipW).ShipTemp, ((ExpeditionWarpInSlot)SelectedShipW));

        }else if (SelectedShipW.GetType() == typeof(ExpeditionWarpInHangarShip)){
            WARPIN_AddShipToBattle(((ExpeditionWarpInHangarShip)SelectedShipW).ShipTemp);
        }
        Instance.HideInfo();
        if (Instance.SelectedShipW != null){

            if (Instance.SelectedShipW.GetType() == typeof(ExpeditionWarpInHangarShip))
            {
                (Instance.SelectedShipW as ExpeditionWarpInHangarShip).Unselect();
            }

            if (Instance.SelectedShipW.GetType() == typeof(ExpeditionWarpInSlot))
            {
                (Instance.SelectedShipW as ExpeditionWarpInSlot).Unselect();
            }
            Instance.SelectedShipW = null;
        }
    }

    /// <summary>
    /// Resets the warp-in screen to an empty layout: every slot freed, points and bonus zeroed, and
    /// every fleet ship listed in fleet order. The list stays unsorted until the first
    /// RefreshWarpinData.
    /// </summary>
    void FillWarpInHangarContainer(){
        warp_in_hangar.Clear();
        if (WarpInHangarContainer.transform.childCount > 0){
            foreach (Transform t in WarpInHangarContainer.transform){
                Destroy(t.gameObject);
            }
        }
        foreach (ExpeditionWarpInSlot es in WARPIN_Slots){
            es.Free();
        }
        _fp_temp = 0;
        ExpeditionMode.Instance.PlayerFpLimitBonus = 0;
        WARPIN_FPLabel.text = "Fleet points: " + 0 + " / " + ExpeditionMode.Instance.PlayerFpLimit;
        for (int i = 0; i < ExpeditionMode.Instance.PlayersFleetList.Count; i++){
            battleInfo_unit_temp = Instantiate(Templates.getInstance().Expeditions_WarpInHangarShip);
            battleInfo_unit_temp.transform.SetParent(WarpInHangarContainer.transform);
            battleInfo_unit_temp.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
            battleInfo_unit_temp.GetComponent<ExpeditionWarpInHangarShip>().ShipTemp = ExpeditionMode.Instance.PlayersFleetList[i];
            warp_in_hangar.Add(ExpeditionMode.Instance.PlayersFleetList[i]);
        }
    }

    /// <summary>
    /// Always creates PLAYERS_FLEET_IN_HANGAR_LIMIT units. The first ones get fleet ships and their
    /// list index, and the rest stay empty placeholders.
    /// </summary>
    void UpdateHangar(){
        if (HangarContainer.transform.childCount > 0){
            foreach (Transform t in HangarContainer.transform){
                Destroy(t.gameObject);
            }
        }
        for (int i = 0; i < ExpeditionStorage.PLAYERS_FLEET_IN_HANGAR_LIMIT;  i++){
            battleInfo_unit_temp = Instantiate(Templates.getInstance().Expeditions_HangarUnit);
            battleInfo_unit_temp.transform.SetParent(HangarContainer.transform);
            battleInfo_unit_temp.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
            if (i < ExpeditionMode.Instance.PlayersFleetList.Count){
                battleInfo_unit_temp.GetComponent<ExpeditionHangarShipAdapter>().AssignShip(ExpeditionMode.Instance.PlayersFleetList[i], i);
            }
        }
    }

    /// <summary>
    /// Uses the adapter's PosInList to find the ship, so the hangar must have been rebuilt since
    /// the fleet list last changed for the index to match.
    /// </summary>
    public void OnChangeName(string newName){
        if (SelectedShip.GetType() == typeof(ExpeditionHangarShipAdapter)){
            ExpeditionMode.Instance.PlayersFleetList[((ExpeditionHangarShipAdapter)SelectedShip).PosInList].ShipName = newName;
            ExpeditionMode.Instance.WritePlatersFleet();
        }
    }

    static bool _showed = false;
    /// <summary>
    /// Reports whether the expedition panel is open; Show and Hide keep the static flag current.
    /// </summary>
    public static bool Shower {  
        get {
            return _showed;
        }
    }

    /// <summary>
    /// The cloud flag expeditions_new makes the help appear only on the first visit, because it is
    /// set to 1 right after showing it.
    /// </summary>
    public void Show() {
        IronSourceEvents.ClearCallbacks();
        IronSourceEvents.onRewardedVideoAdRewardedEvent += ADS_Rewarded;

        if (CloudSavedGames.getInstance ().GetInt ("expeditions_new", 0) == 0) {
			ExpeditionsHelpController.Instance.Show ();
			CloudSavedGames.getInstance ().SetInt ("expeditions_new", 1);
		}

		SwitchScreen (ExpeditionCurrentScreen.MAIN);
        _showed = true;
		Panel.SetActive (true);
		// Leaves no battle chosen when the panel opens, so the player must pick one before the
		// warp-in button appears.
		BattleTogglesGroup.SetAllTogglesOff();
	}

	public void Hide() {
		Panel.SetActive(false);
        _showed = false;
        
	}


	/// <summary>
	/// Ignores the toggle value and re-reads the whole group, so the same handler serves both on
	/// and off events.
	/// </summary>
	public void OnBattleSelect(bool f) {
		UpdateBattleInfo ();
	}

	public void HangarButtonCallback() {
		if (CurrentScreen != ExpeditionCurrentScreen.HANGAR)
			SwitchScreen (ExpeditionCurrentScreen.HANGAR);
	}

    void ClearBattleInfoShipContainer() {
		foreach (Transform t in BattleInfoShipsContainer.transform) {
			Destroy (t.gameObject);
		}
	}

    void WARPIN_ClearBattleInfoShipContainer()
    {
        foreach (Transform t in WARPIN_BattleInfoShipsContainer.transform)
        {
            Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// One entry per distinct enemy ship ID with the number of times it appears, used to show a
    /// multiplier instead of repeated icons.
    /// </summary>
    class BattleUnitPair{
		public int Count;
		public ExpeditionStorage.ExpeditionShip Ship;

		public BattleUnitPair(int Count, ExpeditionStorage.ExpeditionShip Ship) {
			this.Count = Count;
			this.Ship = Ship;
		}
	}

	/// <summary>
	/// Linear search by ship ID in battleInfoShipsListTemp; -1 means the ID has no entry yet.
	/// </summary>
	int GetAddingIndexToBattleInfoShipsContainer(ExpeditionStorage.ExpeditionShip s) {
		for (int i = 0; i < battleInfoShipsListTemp.Count; i++) {
			if (s.ID == battleInfoShipsListTemp [i].Ship.ID)
				return i;
		}
		return -1;
	}



	/// <summary>
	/// Rates each shop entry by priority: full hangar first, then missing both rank and credits,
	/// then rank only, then credits only. For example, rank 2 against a needed 3, with money 100
	/// and cost 50, gives NO_RANK_REACHED.
	/// </summary>
	void RefreshShopAvailable(){
		foreach (ExpeditionShipForSaleAdapter a in SaleAdapters) {
			if (ExpeditionMode.Instance.PlayersFleetList.Count == ExpeditionStorage.PLAYERS_FLEET_IN_HANGAR_LIMIT) {
				a.AvailableStatus = ShipAvailableStatus.NO_ENOUGH_SLOTS;
				continue;
			}
			if (ExpeditionMode.Instance.CurrentRankID < a.NeededRank && ExpeditionMode.Instance.CurrentMoney < a.ShipCost) {
				a.AvailableStatus = ShipAvailableStatus.NO_RANK_NO_CREDITS;
				continue;
			}
			if (ExpeditionMode.Instance.CurrentRankID < a.NeededRank) {
				a.AvailableStatus = ShipAvailableStatus.NO_RANK_REACHED;
				continue;
			}
			if (ExpeditionMode.Instance.CurrentMoney < a.ShipCost) {
				a.AvailableStatus = ShipAvailableStatus.NO_ENOUGH_CREDITS;
				continue;
			}
			a.AvailableStatus = ShipAvailableStatus.AVAILABLE;

		}
	}

	/// <summary>
	/// Builds the shop entries only while the container is empty, so later visits keep the existing
	/// entries and adapters, and RefreshShopAvailable just re-rates them.
	/// </summary>
	void FillShipShop(){
		if (ShopShipsContainer.transform.childCount == 0) {
			if (SaleAdapters == null) {
				SaleAdapters = new List<ExpeditionShipForSaleAdapter> ();
			} else {
				SaleAdapters.Clear ();
			}
			foreach (ExpeditionStorage.ExpeditionShip ps in ExpeditionStorage.ally_ships) {
				battleInfo_unit_temp = Instantiate (Templates.getInstance ().Expeditions_ShipShopUnit);
				battleInfo_unit_temp.transform.SetParent (ShopShipsContainer.transform);
				battleInfo_unit_temp.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				battleInfo_unit_temp.GetComponent<ExpeditionShipForSaleAdapter> ().ShipTemp = ps;
				SaleAdapters.Add (battleInfo_unit_temp.GetComponent<ExpeditionShipForSaleAdapter> ());
			}
		}
	}

	/// <summary>
	/// Static hook that reloads the mode's data and redraws whichever screen is current.
	/// </summary>
	public static void UpdateCheat(){
		if (ExpeditionMode.Instance != null)
			ExpeditionMode.Instance.CHEAT_UpdateData ();
		if (Instance != null)
			Instance.CHEAT_SwitchScreen ();
	}

	public void CHEAT_SwitchScreen(){
		SwitchScreen (CurrentScreen);
	}

    public void ShowSettings()
    {
        SettingsController.Show(true);
    }

    /// <summary>
    /// Stores the outgoing screen in PreviousScreen before switching, and the back button uses it
    /// to leave the hangar. Only the previous screen's panel is hidden, so switching to the screen
    /// already shown keeps it visible and just refreshes it.
    /// </summary>
    void SwitchScreen(ExpeditionCurrentScreen new_Screen){
		PreviousScreen = CurrentScreen;
		switch (new_Screen) {
		case ExpeditionCurrentScreen.HANGAR:
            switch (PreviousScreen)
            {
                case ExpeditionCurrentScreen.MAIN:
                    MainScreen.SetActive(false);
                    break;
                case ExpeditionCurrentScreen.WARP_IN:
                    WarpInScreen.SetActive(false);
                    break;
            }
			WarpInButton.SetActive (false);
            HangarScreen.SetActive (true);
			HangarButton.SetActive (false);
			FillShipShop ();
			RefreshShopAvailable ();
			break;
		case ExpeditionCurrentScreen.MAIN:
            switch (PreviousScreen)
            {
                case ExpeditionCurrentScreen.HANGAR:
                    HangarScreen.SetActive(false);
                    break;
                case ExpeditionCurrentScreen.WARP_IN:
                    WarpInScreen.SetActive(false);
                    break;
            }

            // Coming back to main makes the rewarded ad offer available again on the next warp-in
            // visit.
            ExpeditionMode.Instance.AdWatched = false;
			MainScreen.SetActive (true);
			// Same loss rule as SellShip. The data is reset at once while LostScreen stays on top.
			if (ExpeditionMode.Instance.CurrentMoney < ExpeditionStorage.MinCost ()
			    && ExpeditionMode.Instance.PlayersFleetList.Count == 0) {
				LostScreen.SetActive (true);
				ExpeditionMode.Instance.ResetExpeditionsData ();
			}
			HangarButton.SetActive (true);
			UpdateData ();
			break;
		case ExpeditionCurrentScreen.WARP_IN:

            // The ad button shows only if no ad has been watched since the last main screen and
            // IronSource reports a video ready.
            AD_Container.SetActive(!ExpeditionMode.Instance.AdWatched && IronSource.Agent.isRewardedVideoAvailable());

            switch (PreviousScreen)
            {
                case ExpeditionCurrentScreen.MAIN:
                    MainScreen.SetActive(false);
                    break;
                case ExpeditionCurrentScreen.HANGAR:
                    HangarScreen.SetActive(false);
                    break;
            }
			WarpInButton.SetActive (false);
            HangarButton.SetActive(true);
			WarpInScreen.SetActive (true);
			WARPIN_BattleButton.SetActive (false);
			WARPIN_SelYes.SetActive (false);
			WARPIN_SelNo.SetActive (true);
			WARPIN_AddRemoveButton.SetActive (false);
            // Frees every slot and rebuilds the hangar from the full fleet each time warp-in
            // opens, so placements do not carry over after leaving the screen.
            FillWarpInHangarContainer ();
			WARPIN_ShowBattleInfo ();
            break;
		}
		// CurrentScreen and PreviousScreen are static, so they keep their values when this
		// component is recreated.
		CurrentScreen = new_Screen;
	}

	/// <summary>
	/// Copies the slots in position order into a fresh 15-entry setup, with null for empty slots,
	/// then fades out and loads the expedition battle.
	/// </summary>
	public void WARPIN_BattleButtonCallback(){
		ExpeditionMode.Instance.PlayerFleetSetup = new ExpeditionStorage.ExpeditionShip[15];
		for (int i = 0; i < 15; i++) {
			if(WARPIN_Slots[i].IsFree){
				ExpeditionMode.Instance.PlayerFleetSetup [i] = null;
			}else{
				ExpeditionMode.Instance.PlayerFleetSetup [i] = WARPIN_Slots [i].ShipTemp;
			}
		}
        Fader.Instance.Show(() => {
            GameStorage.getInstance().loadExpedition();
        });
	}
    
    /// <summary>
    /// Coroutine helper that runs the action once after f seconds of scaled time.
    /// </summary>
    IEnumerator WaitSecs(float f, Action a)
    {
        yield return new WaitForSeconds(f);
        a();
    }

	void WARPIN_ShowBattleInfo(){
		WARPIN_ShowBattleInfo (CurrentBattleNum);
	}

	/// <summary>
	/// cur_bat_num is 1-based: BattleSetup is read at cur_bat_num - 1, and number 4 is captioned as
	/// the grind battle.
	/// </summary>
	void WARPIN_ShowBattleInfo(int cur_bat_num){
		WARPIN_ClearBattleInfoShipContainer ();
		WARPIN_ClearPerksContainer ();
		if (cur_bat_num == 4) {
			WARPIN_BattleInfoCaption.text = "Grind Battle";
		} else {
			WARPIN_BattleInfoCaption.text = "Battle #" + cur_bat_num;
		}
		WARPIN_BattleInfoNoDescLabel.SetActive (!ExpeditionMode.Instance.CurrentStage.BattleSetup [cur_bat_num - 1].IsDescVisible);
		WARPIN_FillBattleInfoShipContainer (cur_bat_num - 1);
		// Perks show only when the description is visible and there is at least one perk;
		// otherwise the container and its count label are both hidden.
		if (ExpeditionMode.Instance.CurrentStage.BattleSetup [cur_bat_num - 1].PerksCount == 0 || !ExpeditionMode.Instance.CurrentStage.BattleSetup [cur_bat_num - 1].IsDescVisible) {
			WARPIN_PerksContainer.SetActive (false);
			WARPIN_PerksCountLabel.SetActive (false);
		} else if (ExpeditionMode.Instance.CurrentStage.BattleSetup [cur_bat_num - 1].PerksCount > 0) {
			WARPIN_PerksContainer.SetActive (true);
			WARPIN_PerksCountLabel.SetActive (true);
			WARPIN_FillPerksContainer (cur_bat_num - 1);
		}
	}



	/// <summary>
	/// Returns early if the purchase manager has not been created. From stage 4 on, battles 1 to 3
	/// need the expeditions_dlc purchase or the purchase panel opens instead; the grind battle and
	/// stages 1 to 3 go straight to warp-in.
	/// </summary>
	public void WarpinButtonCallback() {
		if (IAP.InAppManager.Instance == null)
		{
			Debug.Log("InAppManager not instanced!");
			return;
		}
            


        if (ExpeditionMode.Instance.CurrentStageNum > 3 && ExpeditionMode.Instance.currentBattleNum != 4)
        {

			if (IAP.InAppManager.Instance.IsOwned ("expeditions_dlc"))
            {
				SwitchScreen(ExpeditionCurrentScreen.WARP_IN);
            }
            else
            {
                MainMenuStarter.getInstance().purchase_expeditions_panel.SetActive(true);
            }


            
            

        }else{ 
            SwitchScreen(ExpeditionCurrentScreen.WARP_IN);
        }

    }

    /// <summary>
    /// From main it leaves the expedition mode. From the hangar it returns to whichever screen
    /// opened it. From warp-in it always returns to main.
    /// </summary>
    public void BackButtonCallback() {
        switch (CurrentScreen) {
        case ExpeditionCurrentScreen.MAIN:
            main_menu_cont.GoFromExpeditionsGameMode ();
            break;
        case ExpeditionCurrentScreen.HANGAR:
            SwitchScreen (PreviousScreen);
            break;
        case ExpeditionCurrentScreen.WARP_IN:
            SwitchScreen (ExpeditionCurrentScreen.MAIN);
            break;
        }
	}

	/// <summary>
	/// Scratch fields reused by ShowInfo for gun grouping and the gun info rows.
	/// </summary>
	List<Templates.GunOnShuttle> tempList;
	InfoPopupAbilHandler[] abils_handlers;
    InfoPopupAbilHandler[] WARPIN_abils_handlers;
    GameObject gunInfoTmp;
	int ind;

    /// <summary>
    /// Shows nothing when the battle's description is hidden. Otherwise enemy ships are counted by
    /// ID in first-appearance order, so a fleet A, B, A gives one unit for A with multiplier 2 and
    /// one for B with 1.
    /// </summary>
    void FillBattleInfoShipContainer(int battle) {
		if (!ExpeditionMode.Instance.CurrentStage.BattleSetup[battle].IsDescVisible) {
			return;
		}
		if (battleInfoShipsListTemp == null) {
			battleInfoShipsListTemp = new List<BattleUnitPair> ();
		} else {
			battleInfoShipsListTemp.Clear ();
		}
		foreach (ExpeditionStorage.ExpeditionShip s in ExpeditionMode.Instance.CurrentStage.BattleSetup[battle].EnemyFleet) {
			ind_tmp = GetAddingIndexToBattleInfoShipsContainer (s);
			if (ind_tmp == -1) {
				battleInfoShipsListTemp.Add (new BattleUnitPair (1, s));
			} else {
				battleInfoShipsListTemp [ind_tmp].Count++;
			}
		}
		foreach (BattleUnitPair p in battleInfoShipsListTemp) {
			battleInfo_unit_temp = Instantiate (Templates.getInstance ().Expeditions_BattleSetupUnit);
			battleInfo_unit_temp.transform.SetParent (BattleInfoShipsContainer.transform);
			battleInfo_unit_temp.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			battleInfo_unit_temp.GetComponent<ExpeditionBattleSetupUnit> ().ShipImage.overrideSprite = p.Ship.Icon;
			battleInfo_unit_temp.GetComponent<ExpeditionBattleSetupUnit> ().ShipTemplate = p.Ship.Template;
			battleInfo_unit_temp.GetComponent<ExpeditionBattleSetupUnit> ().Multiplier = p.Count;
		}
	}

	/// <summary>
	/// Same grouping as FillBattleInfoShipContainer but into the warp-in container; both share
	/// battleInfoShipsListTemp, which each clears before use.
	/// </summary>
	void WARPIN_FillBattleInfoShipContainer(int battle) {
		if (!ExpeditionMode.Instance.CurrentStage.BattleSetup[battle].IsDescVisible) {
			return;
		}
		if (battleInfoShipsListTemp == null) {
			battleInfoShipsListTemp = new List<BattleUnitPair> ();
		} else {
			battleInfoShipsListTemp.Clear ();
		}
		foreach (ExpeditionStorage.ExpeditionShip s in ExpeditionMode.Instance.CurrentStage.BattleSetup[battle].EnemyFleet) {
			ind_tmp = GetAddingIndexToBattleInfoShipsContainer (s);
			if (ind_tmp == -1) {
				battleInfoShipsListTemp.Add (new BattleUnitPair (1, s));
			} else {
				battleInfoShipsListTemp [ind_tmp].Count++;
			}
		}
		foreach (BattleUnitPair p in battleInfoShipsListTemp) {
			battleInfo_unit_temp = Instantiate (Templates.getInstance ().Expeditions_BattleSetupUnit);
			battleInfo_unit_temp.transform.SetParent (WARPIN_BattleInfoShipsContainer.transform);
			battleInfo_unit_temp.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			battleInfo_unit_temp.GetComponent<ExpeditionBattleSetupUnit> ().ShipImage.overrideSprite = p.Ship.Icon;
			battleInfo_unit_temp.GetComponent<ExpeditionBattleSetupUnit> ().ShipTemplate = p.Ship.Template;
			battleInfo_unit_temp.GetComponent<ExpeditionBattleSetupUnit> ().Multiplier = p.Count;
		}
	}



	void ClearPerksContainer() {
		foreach (Transform t in PerksContainer.transform) {
			Destroy (t.gameObject);
		}
	}

	void WARPIN_ClearPerksContainer() {
		foreach (Transform t in WARPIN_PerksContainer.transform) {
			Destroy (t.gameObject);
		}
	}


	/// <summary>
	/// Adds one perk unit per index below PerksCount, each reading its ID from Perks at that index.
	/// </summary>
	void FillPerksContainer(int battle) {
		if (!ExpeditionMode.Instance.CurrentStage.BattleSetup[battle].IsDescVisible) {
			return;
		}
		for (int i = 0; i < ExpeditionMode.Instance.CurrentStage.BattleSetup[battle].PerksCount; i++) {
			battleInfo_unit_temp = Instantiate (Templates.getInstance ().Expeditions_BattlePerkUnit);
			battleInfo_unit_temp.transform.SetParent (PerksContainer.transform);
			battleInfo_unit_temp.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			battleInfo_unit_temp.GetComponent<ExpeditionPerkInfo> ().PerkID = ExpeditionMode.Instance.CurrentStage.BattleSetup[battle].Perks[i];
		}
	}

	void WARPIN_FillPerksContainer(int battle) {
		if (!ExpeditionMode.Instance.CurrentStage.BattleSetup[battle].IsDescVisible) {
			return;
		}
		for (int i = 0; i < ExpeditionMode.Instance.CurrentStage.BattleSetup[battle].PerksCount; i++) {
			battleInfo_unit_temp = Instantiate (Templates.getInstance ().Expeditions_BattlePerkUnit);
			battleInfo_unit_temp.transform.SetParent (WARPIN_PerksContainer.transform);
			battleInfo_unit_temp.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			battleInfo_unit_temp.GetComponent<ExpeditionPerkInfo> ().PerkID = ExpeditionMode.Instance.CurrentStage.BattleSetup[battle].Perks[i];
		}
	}

	/// <summary>
	/// Reads the battle number from ExpeditionMode, which ShowBattleInfo sets when a battle toggle
	/// is chosen.
	/// </summary>
	public int CurrentBattleNum {
		get {
			return ExpeditionMode.Instance.currentBattleNum;
		}
	}

	/// <summary>
	/// num 0 shows the stage summary and hides the warp-in button. Values 1 to 4 store the choice
	/// in ExpeditionMode and publish that battle's setup as ExpeditionStaticData.CurrentSetup. Any
	/// other value only clears the containers.
	/// </summary>
	void ShowBattleInfo(int num) {
		ClearPerksContainer ();
		ClearBattleInfoShipContainer ();
		switch (num) {
		case 0:
			BattleInfoCaption.text = "Stage #" + ExpeditionMode.Instance.CurrentStageNum;
			BattleInfoNoDescLabel.SetActive (false);
			PerksContainer.SetActive (false);
			PerksCountLabel.SetActive (false);
			WarpInButton.SetActive (false);
			break;
		case 1:
		case 2:
		case 3:
		case 4:
			ExpeditionMode.Instance.currentBattleNum = num;
			if (num == 4) {
				BattleInfoCaption.text = "Grind Battle";
			} else {
				BattleInfoCaption.text = "Battle #" + num;
			}
			BattleInfoNoDescLabel.SetActive (!ExpeditionMode.Instance.CurrentStage.BattleSetup[num-1].IsDescVisible);
			FillBattleInfoShipContainer (num - 1);
			if (ExpeditionMode.Instance.CurrentStage.BattleSetup[num-1].PerksCount == 0 || !ExpeditionMode.Instance.CurrentStage.BattleSetup[num-1].IsDescVisible) {
				PerksContainer.SetActive (false);
				PerksCountLabel.SetActive (false);
			} else if (ExpeditionMode.Instance.CurrentStage.BattleSetup[num-1].PerksCount > 0) {
				PerksContainer.SetActive (true);
				PerksCountLabel.SetActive (true);
				FillPerksContainer (num - 1);
			}
			WarpInButton.SetActive (true);
			ExpeditionMode.ExpeditionStaticData.CurrentSetup = ExpeditionMode.Instance.CurrentStage.BattleSetup [num - 1];
			break;
		}
	}

    int ind_tmp;
    /// <summary>
    /// Maps the first active toggle to a battle by its object name: holo_star1 to holo_star3 give
    /// battles 1 to 3, any other name gives 4 (the grind battle), and no active toggle gives the
    /// stage summary.
    /// </summary>
    void UpdateBattleInfo() {
        if (BattleTogglesGroup.AnyTogglesOn()) {
            toggle_temp = null;

            foreach (Toggle t in BattleTogglesGroup.ActiveToggles()) {
                if (t != null) {
                    toggle_temp = t;
                    break;
                }
            }
            
            if (toggle_temp == null)
            {
                ShowBattleInfo(0);
                return;
            }
            if (toggle_temp.name == "holo_star1")
            {
                ShowBattleInfo(1);
                return;
            }
            if (toggle_temp.name == "holo_star2")
            {
                ShowBattleInfo(2);
                return;
            }
            if (toggle_temp.name == "holo_star3")
            {
                ShowBattleInfo(3);
                return;
            }

            ShowBattleInfo(4);

        }
        else {
            ShowBattleInfo(0);
        }
    }

    static ExpeditionScreenManager instance = null;

    Toggle toggle_temp;


    public static ExpeditionScreenManager Instance{  
        get {
            return instance;
        }
    }
    public ExpeditionScreenManager()
        : base() { }


    /// <summary>
    /// Null until FillShipShop first runs, and RefreshShopAvailable loops over it.
    /// </summary>
    List<ExpeditionShipForSaleAdapter> SaleAdapters;

    public static ExpeditionCurrentScreen PreviousScreen;
    public static ExpeditionCurrentScreen CurrentScreen;

    /// <summary>
    /// Hangar selection, either a shop entry or a hangar adapter, held apart from the warp-in
    /// selection below.
    /// </summary>
    UnityEngine.Object selectedShip;

    public UnityEngine.Object SelectedShip {
        get {
            return selectedShip;
        }
        set {
            selectedShip = value;
        }
    }
    
    /// <summary>
    /// Warp-in selection, either a hangar entry or a slot, read by ShowInfo and
    /// WARPIN_AddRemoveButtonCallback.
    /// </summary>
    UnityEngine.Object selectedShipW;

    public UnityEngine.Object SelectedShipW {
        get {
            return selectedShipW;
        }
        set {
            selectedShipW = value;
        }
    }
    
    /// <summary>
    /// Guns of the ship being shown, grouped by gunId; each inner list starts with one gun, so none
    /// is empty.
    /// </summary>
    List<System.Collections.Generic.List<Templates.GunOnShuttle>> gunList = new List<System.Collections.Generic.List<Templates.GunOnShuttle>>(); 

    /// <summary>
    /// Compares each group's first gun, which is safe because no group is empty; -1 means a new
    /// group is needed.
    /// </summary>
    int getAddingIndex(int id) {
        if (gunList.Count == 0)
            return -1;
        for (int i = 0; i < gunList.Count; i++) {
            if (gunList [i] [0].gunId == id)
                return i;
        }
        return -1;
    }

    GameObject battleInfo_unit_temp;
    List<BattleUnitPair> battleInfoShipsListTemp;


    Templates.PlaneTemplate info_planeTemplate;

    /// <summary>
    /// Fills the hangar or warp-in info panel depending on CurrentScreen and ignores the call on
    /// other screens. It reads the matching selection property, so that must be set before the
    /// call.
    /// </summary>
    public void ShowInfo(ExpeditionStorage.ExpeditionShip s) {
		if (CurrentScreen == ExpeditionCurrentScreen.HANGAR) {

			info_planeTemplate = s.Template;


			if (SelectedShip.GetType() == typeof(ExpeditionShipForSaleAdapter)) {
				NameInput.SetActive(false);
				if (((ExpeditionShipForSaleAdapter)SelectedShip).IsAvailable) {
					AddRemoveButtonText.text = "Buy";
					AddRemoveButton.SetActive (true);
				} else {
					AddRemoveButton.SetActive (false);
				}
				Info_Cost_text.text = "Cost: " + info_planeTemplate.Expedition_Cost;
			} else if (SelectedShip.GetType() == typeof(ExpeditionHangarShipAdapter)) {
				NameInput.SetActive(true);

                    NameInputScript.FieldText = ((ExpeditionHangarShipAdapter)SelectedShip).Ship.ShipName;

                AddRemoveButtonText.text = "Sell";
				// The sell price shown is half the template's Expedition_Cost with integer
				// division, so 75 shows 37.
				Info_Cost_text.text = "Sell price: " + info_planeTemplate.Expedition_Cost / 2;
				AddRemoveButton.SetActive (true);
			}
			Info_Cost_text.gameObject.SetActive (true);
			SelNo.SetActive (false);
			Info_ShipClass.text = "<color=\"lightblue\">" + info_planeTemplate.classname + "-class " + info_planeTemplate.type + "</color>";
			Info_ShipIcon.overrideSprite = s.Icon;
			if (info_planeTemplate.HaveFPBonus) {
				Info_ShipDesc.text = "<size=13><color=lightblue>Fleet Points Bonus: " + info_planeTemplate.FPBonus + "</color></size>\n\n" + "<size=13>Fleet Points cost: " + info_planeTemplate.campaignCost + "</size>\n\n" + "<size=13>Description:</size>\n\n" + info_planeTemplate.description;
			} else {
				Info_ShipDesc.text = "<size=13>Fleet Points cost: " + info_planeTemplate.campaignCost + "</size>\n\n" + "<size=13>Description:</size>\n\n" + info_planeTemplate.description;
			}
			Info_TechSpec.text = "\n<size=13>Tech specs:</size>\n\nHP: " + info_planeTemplate.hp +
			"\nSpeed: " + info_planeTemplate.maxRange +
			"\nTurn rate: " + info_planeTemplate.maxTurnAngle;

			// Icons below the ability count show abilities, and the rest are hidden from index 6
			// downward, so at most seven abilities fit.
			for (int i = 0; i < info_planeTemplate.abilities.Count; i++) {
				Info_Abils [i].SetActive (true);
				Info_Abils [i].GetComponent<Image> ().overrideSprite = Templates.AbilitiesIcons.getIcon ((Abilities.AbilityType)info_planeTemplate.abilities [i].ID, false);
                abils_handlers[i].abilId = info_planeTemplate.abilities[i].ID;
            }
			for (int i = 0; i < 7 - info_planeTemplate.abilities.Count; i++) {
				Info_Abils [6 - i].SetActive (false);
			}
			foreach (Transform t in Info_WeaponsContainer.transform) {
				Destroy (t.gameObject);
			}
			gunList.Clear ();

			// Guns with the same gunId share one info row, so guns with IDs 1, 1, 2 give two rows,
			// one holding both guns with ID 1.
			foreach (GunOnShuttle g in info_planeTemplate.guns) {
				ind = getAddingIndex (g.gunId);
				if (ind == -1) {
					tempList = new List<GunOnShuttle> ();
					tempList.Add (g);
					gunList.Add (tempList);
				} else {
					gunList [ind].Add (g);
				}
			}

			foreach (List<GunOnShuttle> l in gunList) {
				gunInfoTmp = Instantiate (Templates.getInstance ().GunInfoPrefab);
				gunInfoTmp.transform.SetParent (Info_WeaponsContainer.transform);
				gunInfoTmp.GetComponent<GunInfoController> ().AttachedGuns = l;
				gunInfoTmp.GetComponent<GunInfoController> ().bar = ScrollbarForGuns;
				gunInfoTmp.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);

			}
			SelYes.SetActive (true);
		} else if (CurrentScreen == ExpeditionCurrentScreen.WARP_IN) {
			info_planeTemplate = s.Template;

			if (SelectedShipW.GetType () == typeof(ExpeditionWarpInHangarShip)) {
				WARPIN_NameText.text = ((ExpeditionWarpInHangarShip)SelectedShipW).ShipTemp.ShipName;
				if (((ExpeditionWarpInHangarShip)SelectedShipW).IsAvailable) {
					WARPIN_AddRemoveButtonText.text = "Add";
					WARPIN_AddRemoveButton.SetActive (true);
				} else {
					WARPIN_AddRemoveButton.SetActive (false);
				}
			} else if (SelectedShipW.GetType () == typeof(ExpeditionWarpInSlot)) {
				WARPIN_NameText.text = ((ExpeditionWarpInSlot)SelectedShipW).ShipTemp.ShipName;
				WARPIN_AddRemoveButtonText.text = "Remove";
				WARPIN_AddRemoveButton.SetActive (true);
			}
			WARPIN_Info_Cost_text.text = "FP cost: " + info_planeTemplate.campaignCost;

			WARPIN_SelNo.SetActive (false);
			WARPIN_Info_ShipClass.text = "<color=\"lightblue\">" + info_planeTemplate.classname + "-class " + info_planeTemplate.type + "</color>";
			// The warp-in icon is loaded from Resources by the numeric ship ID, unlike the hangar
			// panel, which uses s.Icon.
			WARPIN_Info_ShipIcon.overrideSprite = Resources.Load<Sprite> ("ships_icons/" + (int)s.ID);
			if (info_planeTemplate.HaveFPBonus) {
				WARPIN_Info_ShipDesc.text = "<size=13><color=lightblue>Fleet Points Bonus: " + info_planeTemplate.FPBonus + "</color></size>\n\n" + "<size=13>Description:</size>\n\n" + info_planeTemplate.description;
			} else {
				WARPIN_Info_ShipDesc.text = "<size=13>Description:</size>\n\n" + info_planeTemplate.description;
			}
			WARPIN_Info_TechSpec.text = "\n<size=13>Tech specs:</size>\n\nHP: " + info_planeTemplate.hp +
			"\nSpeed: " + info_planeTemplate.maxRange +
			"\nTurn rate: " + info_planeTemplate.maxTurnAngle;

			for (int i = 0; i < info_planeTemplate.abilities.Count; i++) {
				WARPIN_Info_Abils [i].SetActive (true);
				WARPIN_Info_Abils [i].GetComponent<Image> ().overrideSprite = Templates.AbilitiesIcons.getIcon ((Abilities.AbilityType)info_planeTemplate.abilities [i].ID, false);
				WARPIN_abils_handlers [i].abilId = info_planeTemplate.abilities [i].ID;
			}
			for (int i = 0; i < 7 - info_planeTemplate.abilities.Count; i++) {
				WARPIN_Info_Abils [6 - i].SetActive (false);
			}
			foreach (Transform t in WARPIN_Info_WeaponsContainer.transform) {
				Destroy (t.gameObject);
			}
			gunList.Clear ();

			foreach (GunOnShuttle g in info_planeTemplate.guns) {
				ind = getAddingIndex (g.gunId);
				if (ind == -1) {
					tempList = new List<GunOnShuttle> ();
					tempList.Add (g);
					gunList.Add (tempList);
				} else {
					gunList [ind].Add (g);
				}
			}

			foreach (List<GunOnShuttle> l in gunList) {
				gunInfoTmp = Instantiate (Templates.getInstance ().GunInfoPrefab);
				gunInfoTmp.transform.SetParent (WARPIN_Info_WeaponsContainer.transform);
				gunInfoTmp.GetComponent<GunInfoController> ().AttachedGuns = l;
				gunInfoTmp.GetComponent<GunInfoController> ().bar = WARPIN_Info_Bar;
				gunInfoTmp.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);

			}
			WARPIN_SelYes.SetActive (true);
		}
	}

	/// <summary>
	/// Resets only the current screen's panel to its unselected state; the hangar text fields keep
	/// their old values and are just covered.
	/// </summary>
	public void HideInfo() {
		if (CurrentScreen == ExpeditionCurrentScreen.HANGAR) {
			AddRemoveButton.SetActive (false);
			Info_Cost_text.gameObject.SetActive (false);
			SelYes.SetActive (false);
			SelNo.SetActive (true);
		} else if (CurrentScreen == ExpeditionCurrentScreen.WARP_IN) {
			WARPIN_Info_Cost_text.text = "FP cost: -";
			WARPIN_AddRemoveButton.SetActive (false);
			WARPIN_SelYes.SetActive (false);
			WARPIN_SelNo.SetActive (true);
		}
	}
}
