/*
 * Scene "gui": the expeditions screens (ExpeditionScreenManager and its widgets): main screen with the battle
 * toggles, hangar with shop and info panel, warp-in with its 15 slots, lost screen, erase-data panel and help.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneParts;

/// <summary>
/// Builds the expeditions interface on a given canvas in one call; GuiScene calls it right after
/// FleetPanels.Build.
/// </summary>
public static class ExpeditionPanels
{
    /// <summary>
    /// Adds one ExpeditionScreenManager and gives each widget it uses to one of its fields. All
    /// screens sit under a single ExpeditionsPanel, and the method hides that panel at the end. The
    /// manager never looks widgets up by name, so a widget built here but left out of a field
    /// cannot be reached.
    /// </summary>
    public static void Build(GameObject canvas)
    {
        // The manager goes on the canvas, not on the panel, so it still runs while the whole panel
        // is inactive.
        ExpeditionScreenManager m = canvas.AddComponent<ExpeditionScreenManager>();

        GameObject panel = Panel("ExpeditionsPanel", canvas);
        m.Panel = panel;
        ExpeditionPanelHandler ph = panel.AddComponent<ExpeditionPanelHandler>();
        Templates.AddTrigger(panel, e => ph.Click());  // a tap beside the units

        // main screen: the stage's four battles
        m.MainScreen = Panel("main_screen", panel);
        // With allowSwitchOff set, all four battle toggles can be off at once, so no battle has to
        // be selected. Without it, Unity's ToggleGroup keeps one toggle on.
        m.BattleTogglesGroup = m.MainScreen.AddComponent<ToggleGroup>();
        m.BattleTogglesGroup.allowSwitchOff = true;
        // The four toggles share one group and the same listener. OnBattleSelect receives only the
        // new bool, not which toggle changed.
        foreach (string n in new[] { "holo_star1", "holo_star2", "holo_star3", "holo_grind" })
        {
            Toggle t = Panel(n, m.MainScreen).AddComponent<Toggle>();
            t.group = m.BattleTogglesGroup;
            // Inside a group, switching to another battle also raises onValueChanged(false) on the
            // toggle that gets turned off, so one switch calls OnBattleSelect twice.
            t.onValueChanged.AddListener(m.OnBattleSelect);
        }
        m.BattleInfoCaption = Label("battle_caption", m.MainScreen);
        m.BattleInfoNoDescLabel = Label("no_desc_label", m.MainScreen, "No information about this battle").gameObject;
        m.BattleInfoShipsContainer = Panel("enemy_ships", m.MainScreen);
        m.PerksCountLabel = Label("perks_label", m.MainScreen, "Battle conditions:").gameObject;
        m.PerksContainer = Panel("perks", m.MainScreen);
        m.WarpInButton = Btn("warp_in_button", m.MainScreen, "Warp in", m.WarpinButtonCallback);

        // hangar: shop, hangar and the info panel with the rename field
        m.HangarScreen = Panel("hangar_screen", panel);
        m.ShopShipsContainer = Panel("shop", m.HangarScreen);
        // The shop list and the hangar list each get their own scrollbar.
        m.BarForAdaptersSale = Bar("shop_bar", m.HangarScreen);
        m.HangarContainer = Panel("hangar", m.HangarScreen);
        m.BarForAdaptersHangar = Bar("hangar_bar", m.HangarScreen);
        m.SelNo = Label("no_selection", m.HangarScreen, "Select a ship").gameObject;
        m.SelYes = Panel("info", m.HangarScreen, false);   // the info, cost and Buy show on a selection
        m.Info_ShipClass = Label("class", m.SelYes);
        m.Info_ShipIcon = Img("icon", m.SelYes);
        m.Info_ShipDesc = Label("desc", m.SelYes);
        m.Info_TechSpec = Label("tech", m.SelYes);
        m.Info_Abils = Abils(m.SelYes);
        m.Info_WeaponsContainer = Panel("weapons", m.SelYes);
        m.ScrollbarForGuns = Bar("guns_bar", m.SelYes);
        m.NameInput = Panel("name_input", m.SelYes);
        m.NameInputScript = m.NameInput.AddComponent<ExpeditionShipNameInputField>();
        // The visible name text is a child Label of the input object. The caret image is nested
        // under that label and gets an Outline.
        m.NameInputScript.main_txt = Label("name", m.NameInput);
        Image("caret", m.NameInputScript.main_txt.gameObject).AddComponent<Outline>();
        // OnChangeName runs only when input ends, not on every keystroke.
        m.NameInputScript.onEndInput.AddListener(m.OnChangeName);
        m.Info_Cost_text = Label("cost", m.HangarScreen);
        m.AddRemoveButton = Btn("buy_sell_button", m.HangarScreen, "Buy", m.BuySellButtonCallback);
        // Keeps the button's first child Text so its caption, which starts as "Buy", can be
        // rewritten later without searching again.
        m.AddRemoveButtonText = m.AddRemoveButton.GetComponentInChildren<Text>();
        // The cost text and the buy/sell button are hidden together with SelYes, so nothing about
        // a ship shows before one is selected.
        m.Info_Cost_text.gameObject.SetActive(false);
        m.AddRemoveButton.SetActive(false);

        // warp-in: hangar list, 15 slots (7..15 AI controlled, locked below their rank), info and battle info
        m.WarpInScreen = Panel("warp_in_screen", panel);
        m.WarpInHangarContainer = Panel("warp_in_hangar", m.WarpInScreen);
        m.BarForWarpIn = Bar("warp_in_bar", m.WarpInScreen);
        // Both fields point at the same scrollbar object.
        m.WARPIN_Hangar_Bar = m.BarForWarpIn;
        GameObject slots = Panel("slots", Panel("slots_panel", m.WarpInScreen));
        m.WARPIN_Slots = new ExpeditionWarpInSlot[15];
        for (int i = 0; i < 15; i++)
        {
            GameObject g = Panel("slot" + (i + 1), slots);
            ExpeditionWarpInSlot s = g.AddComponent<ExpeditionWarpInSlot>();
            // The order back, content, num gives the number label child index 2. Adding a child
            // before it would break the GetChild(2) lookup.
            s.back_img = Img("back", g);
            s.content_img = Img("content", g);
            Label("num", g, (i + 1).ToString());  // GetChild(2)
            // Slots 1 to 6 need rank 0. From slot 7 on, the needed rank is the index minus 5: i =
            // 6 (slot 7) gives 1, and i = 14 (slot 15) gives 9.
            s.RankAvailableID = i < 6 ? 0 : i - 5;
            // Each slot is clicked through its own trigger. The click goes to that slot's own
            // component, not to the manager.
            Templates.AddTrigger(g, s.Click);
            m.WARPIN_Slots[i] = s;
        }
        m.WARPIN_FPLabel = Label("fp_label", m.WarpInScreen);
        m.WARPIN_SelNo = Label("no_selection", m.WarpInScreen, "Select a ship").gameObject;
        m.WARPIN_SelYes = Panel("info", m.WarpInScreen);
        m.WARPIN_NameText = Label("name", m.WARPIN_SelYes);
        m.WARPIN_Info_ShipClass = Label("class", m.WARPIN_SelYes);
        m.WARPIN_Info_ShipIcon = Img("icon", m.WARPIN_SelYes);
        m.WARPIN_Info_ShipDesc = Label("desc", m.WARPIN_SelYes);
        m.WARPIN_Info_TechSpec = Label("tech", m.WARPIN_SelYes);
        m.WARPIN_Info_Abils = Abils(m.WARPIN_SelYes);
        m.WARPIN_Info_WeaponsContainer = Panel("weapons", m.WARPIN_SelYes);
        m.WARPIN_Info_Bar = Bar("info_bar", m.WARPIN_SelYes);
        m.WARPIN_Info_Cost_text = Label("cost", m.WarpInScreen);
        m.WARPIN_AddRemoveButton = Btn("add_remove_button", m.WarpInScreen, "Add", m.WARPIN_AddRemoveButtonCallback);
        m.WARPIN_AddRemoveButtonText = m.WARPIN_AddRemoveButton.GetComponentInChildren<Text>();
        m.WARPIN_BattleInfoCaption = Label("battle_caption", m.WarpInScreen);
        m.WARPIN_BattleInfoNoDescLabel = Label("no_desc_label", m.WarpInScreen, "No information about this battle").gameObject;
        m.WARPIN_BattleInfoShipsContainer = Panel("enemy_ships", m.WarpInScreen);
        m.WARPIN_PerksCountLabel = Label("perks_label", m.WarpInScreen, "Battle conditions:").gameObject;
        m.WARPIN_PerksContainer = Panel("perks", m.WarpInScreen);
        m.WARPIN_BattleButton = Btn("battle_button", m.WarpInScreen, "Battle", m.WARPIN_BattleButtonCallback);
        // Only the main screen stays active, so it is the one shown when the panel opens.
        m.HangarScreen.SetActive(false);
        m.WarpInScreen.SetActive(false);

        // the top bar: rank, XP, credits, stage and the navigation buttons (after the screens, as drawn on top)
        GameObject top = Panel("top_bar", panel);
        m.RankImg = Img("rank_img", top);
        m.RankImg.gameObject.AddComponent<ExpeditionRankDesc>();
        m.RankText = Label("rank", top);
        m.XP_Bar = Bar("xp_bar", top);
        m.XP_Text = Label("xp", top);
        m.MoneyText = Label("credits", top);
        m.MoneyText.gameObject.AddComponent<ExpeditionCreditsPopup>();
        m.StageText = Label("stage", top);
        m.HangarButton = Btn("hangar_button", top, "Hangar", m.HangarButtonCallback);
        Btn("back_button", top, "Back", m.BackButtonCallback);
        Btn("settings_button", top, "Settings", m.ShowSettings);

        // The lost screen is a Label used as a whole panel, with its own ExpeditionLostScreen
        // script.
        m.LostScreen = Label("lost_screen", panel, "You have lost your fleet and credits. The expedition starts again.").gameObject;
        m.LostScreen.AddComponent<ExpeditionLostScreen>();
        m.LostScreen.SetActive(false);
        // GuiScene's "Erase expedition progress" button opens this panel through
        // ExpeditionScreenManager.Instance. Here, Yes erases the data and No only hides the panel.
        m.ResettingDataPanel = Panel("resetting_data_panel", panel);
        Label("text", m.ResettingDataPanel, "Erase all expeditions progress?");
        Btn("yes_button", m.ResettingDataPanel, "Yes", m.EraseData);
        Btn("no_button", m.ResettingDataPanel, "No", m.HideResettingDataPanel);
        m.ResettingDataPanel.SetActive(false);

        // the info popup of an enemy ship in the battle set-up (its Start registers it)
        ExpeditionEnemyInfoPopupController ep = Panel("enemy_info", canvas).AddComponent<ExpeditionEnemyInfoPopupController>();
        // The popup is nested in an active holder, so the controller's Start can run while the
        // popup itself stays hidden.
        ep.popup = Panel("enemy_info_popup", ep.gameObject, false);
        ep.name = Label("name", ep.popup);
        ep.hp = Label("hp", ep.popup);
        ep.speed = Label("speed", ep.popup);
        ep.turn = Label("turn", ep.popup);
        ep.Info_Abils = Abils(ep.popup);
        ep.Info_WeaponsContainer = Panel("weapons", ep.popup);

        GameObject help = Panel("expeditions_help", canvas);  // active, so that its Start registers it
        ExpeditionsHelpController h = help.AddComponent<ExpeditionsHelpController>();
        h.Panel = Panel("help_panel", help);
        Label("text", h.Panel, "Expeditions: buy ships in the hangar, warp them in within your fleet points, win the stage's battles to advance.");
        // The help text gets its own scrollbar, which the Top button drives.
        h.Bar = Bar("help_bar", h.Panel);
        Btn("top_button", h.Panel, "Top", h.Top);
        Btn("close_button", h.Panel, "Close", h.Hide);
        // Only the inner help panel is hidden; its holder stays active.
        h.Panel.SetActive(false);
        // The outer panel is hidden last, after everything is wired. The manager on the canvas
        // keeps running and is what shows it.
        panel.SetActive(false);
    }

    /// <summary>
    /// Builds seven ability icon slots in an "abilities" box, each with an InfoPopupAbilHandler. It
    /// is used for the hangar info, the warp-in info and the enemy popup, and unlike FleetPanels it
    /// gives the handlers no bar.
    /// </summary>
    static GameObject[] Abils(GameObject parent)
    {
        GameObject box = Panel("abilities", parent);
        GameObject[] a = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            a[i] = Image("abil" + i, box);
            a[i].AddComponent<InfoPopupAbilHandler>();
        }
        return a;
    }
}
