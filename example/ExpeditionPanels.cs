/*
 * Scene "gui": the expeditions screens (ExpeditionScreenManager and its widgets): main screen with the battle
 * toggles, hangar with shop and info panel, warp-in with its 15 slots, lost screen, erase-data panel and help.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class ExpeditionPanels
{
    public static void Build(GameObject canvas)
    {
        ExpeditionScreenManager m = canvas.AddComponent<ExpeditionScreenManager>();

        GameObject panel = UI("ExpeditionsPanel", canvas);
        m.Panel = panel;
        ExpeditionPanelHandler ph = panel.AddComponent<ExpeditionPanelHandler>();
        AddTrigger(panel, e => ph.Click());  // a tap beside the units

        // main screen: the stage's four battles
        m.MainScreen = UI("main_screen", panel);
        m.BattleTogglesGroup = m.MainScreen.AddComponent<ToggleGroup>();
        m.BattleTogglesGroup.allowSwitchOff = true;
        foreach (string n in new[] { "holo_star1", "holo_star2", "holo_star3", "holo_grind" })
        {
            Toggle t = UI(n, m.MainScreen).AddComponent<Toggle>();
            t.group = m.BattleTogglesGroup;
            t.onValueChanged.AddListener(m.OnBattleSelect);
        }
        m.BattleInfoCaption = Txt("battle_caption", m.MainScreen, "");
        m.BattleInfoNoDescLabel = Txt("no_desc_label", m.MainScreen, "No information about this battle").gameObject;
        m.BattleInfoShipsContainer = UI("enemy_ships", m.MainScreen);
        m.PerksCountLabel = Txt("perks_label", m.MainScreen, "Battle conditions:").gameObject;
        m.PerksContainer = UI("perks", m.MainScreen);
        m.WarpInButton = Btn("warp_in_button", m.MainScreen, "Warp in", m.WarpinButtonCallback);

        // hangar: shop, hangar and the info panel with the rename field
        m.HangarScreen = UI("hangar_screen", panel);
        m.ShopShipsContainer = UI("shop", m.HangarScreen);
        m.BarForAdaptersSale = Bar("shop_bar", m.HangarScreen);
        m.HangarContainer = UI("hangar", m.HangarScreen);
        m.BarForAdaptersHangar = Bar("hangar_bar", m.HangarScreen);
        m.SelNo = Txt("no_selection", m.HangarScreen, "Select a ship").gameObject;
        m.SelYes = UI("info", m.HangarScreen);
        m.Info_ShipClass = Txt("class", m.SelYes, "");
        m.Info_ShipIcon = Img("icon", m.SelYes);
        m.Info_ShipDesc = Txt("desc", m.SelYes, "");
        m.Info_TechSpec = Txt("tech", m.SelYes, "");
        m.Info_Abils = Abils(m.SelYes);
        m.Info_WeaponsContainer = UI("weapons", m.SelYes);
        m.ScrollbarForGuns = Bar("guns_bar", m.SelYes);
        m.NameInput = UI("name_input", m.SelYes);
        m.NameInputScript = m.NameInput.AddComponent<ExpeditionShipNameInputField>();
        m.NameInputScript.main_txt = Txt("name", m.NameInput, "");
        Img("caret", m.NameInputScript.main_txt.gameObject).gameObject.AddComponent<Outline>();
        m.NameInputScript.onEndInput.AddListener(m.OnChangeName);
        m.Info_Cost_text = Txt("cost", m.HangarScreen, "");
        m.AddRemoveButton = Btn("buy_sell_button", m.HangarScreen, "Buy", m.BuySellButtonCallback);
        m.AddRemoveButtonText = m.AddRemoveButton.GetComponentInChildren<Text>();

        // warp-in: hangar list, 15 slots (7..15 AI controlled, locked below their rank), info and battle info
        m.WarpInScreen = UI("warp_in_screen", panel);
        m.WarpInHangarContainer = UI("warp_in_hangar", m.WarpInScreen);
        m.BarForWarpIn = Bar("warp_in_bar", m.WarpInScreen);
        m.WARPIN_Hangar_Bar = m.BarForWarpIn;
        GameObject slots = UI("slots", UI("slots_panel", m.WarpInScreen));
        m.WARPIN_Slots = new ExpeditionWarpInSlot[15];
        for (int i = 0; i < 15; i++)
        {
            GameObject g = UI("slot" + (i + 1), slots);
            ExpeditionWarpInSlot s = g.AddComponent<ExpeditionWarpInSlot>();
            s.back_img = Img("back", g);
            s.content_img = Img("content", g);
            Txt("num", g, (i + 1).ToString());  // GetChild(2)
            s.RankAvailableID = i < 6 ? 0 : i - 5;
            AddTrigger(g, s.Click);
            m.WARPIN_Slots[i] = s;
        }
        m.WARPIN_FPLabel = Txt("fp_label", m.WarpInScreen, "");
        m.WARPIN_SelNo = Txt("no_selection", m.WarpInScreen, "Select a ship").gameObject;
        m.WARPIN_SelYes = UI("info", m.WarpInScreen);
        m.WARPIN_NameText = Txt("name", m.WARPIN_SelYes, "");
        m.WARPIN_Info_ShipClass = Txt("class", m.WARPIN_SelYes, "");
        m.WARPIN_Info_ShipIcon = Img("icon", m.WARPIN_SelYes);
        m.WARPIN_Info_ShipDesc = Txt("desc", m.WARPIN_SelYes, "");
        m.WARPIN_Info_TechSpec = Txt("tech", m.WARPIN_SelYes, "");
        m.WARPIN_Info_Abils = Abils(m.WARPIN_SelYes);
        m.WARPIN_Info_WeaponsContainer = UI("weapons", m.WARPIN_SelYes);
        m.WARPIN_Info_Bar = Bar("info_bar", m.WARPIN_SelYes);
        m.WARPIN_Info_Cost_text = Txt("cost", m.WarpInScreen, "");
        m.WARPIN_AddRemoveButton = Btn("add_remove_button", m.WarpInScreen, "Add", m.WARPIN_AddRemoveButtonCallback);
        m.WARPIN_AddRemoveButtonText = m.WARPIN_AddRemoveButton.GetComponentInChildren<Text>();
        m.WARPIN_BattleInfoCaption = Txt("battle_caption", m.WarpInScreen, "");
        m.WARPIN_BattleInfoNoDescLabel = Txt("no_desc_label", m.WarpInScreen, "No information about this battle").gameObject;
        m.WARPIN_BattleInfoShipsContainer = UI("enemy_ships", m.WarpInScreen);
        m.WARPIN_PerksCountLabel = Txt("perks_label", m.WarpInScreen, "Battle conditions:").gameObject;
        m.WARPIN_PerksContainer = UI("perks", m.WarpInScreen);
        m.WARPIN_BattleButton = Btn("battle_button", m.WarpInScreen, "Battle", m.WARPIN_BattleButtonCallback);
        m.HangarScreen.SetActive(false);
        m.WarpInScreen.SetActive(false);

        // the top bar: rank, XP, credits, stage and the navigation buttons (after the screens, as drawn on top)
        GameObject top = UI("top_bar", panel);
        m.RankImg = Img("rank_img", top);
        m.RankImg.gameObject.AddComponent<ExpeditionRankDesc>();
        m.RankText = Txt("rank", top, "");
        m.XP_Bar = Bar("xp_bar", top);
        m.XP_Text = Txt("xp", top, "");
        m.MoneyText = Txt("credits", top, "");
        m.MoneyText.gameObject.AddComponent<ExpeditionCreditsPopup>();
        m.StageText = Txt("stage", top, "");
        m.HangarButton = Btn("hangar_button", top, "Hangar", m.HangarButtonCallback);
        Btn("back_button", top, "Back", m.BackButtonCallback);
        Btn("settings_button", top, "Settings", m.ShowSettings);

        m.LostScreen = Txt("lost_screen", panel, "You have lost your fleet and credits. The expedition starts again.").gameObject;
        m.LostScreen.AddComponent<ExpeditionLostScreen>();
        m.LostScreen.SetActive(false);
        m.ResettingDataPanel = UI("resetting_data_panel", panel);
        Txt("text", m.ResettingDataPanel, "Erase all expeditions progress?");
        Btn("yes_button", m.ResettingDataPanel, "Yes", m.EraseData);
        Btn("no_button", m.ResettingDataPanel, "No", m.HideResettingDataPanel);
        m.ResettingDataPanel.SetActive(false);

        GameObject help = UI("expeditions_help", canvas);  // active, so that its Start registers it
        ExpeditionsHelpController h = help.AddComponent<ExpeditionsHelpController>();
        h.Panel = UI("help_panel", help);
        Txt("text", h.Panel, "Expeditions: buy ships in the hangar, warp them in within your fleet points, win the stage's battles to advance.");
        h.Bar = Bar("help_bar", h.Panel);
        Btn("top_button", h.Panel, "Top", h.Top);
        Btn("close_button", h.Panel, "Close", h.Hide);
        h.Panel.SetActive(false);
        panel.SetActive(false);
    }

    static GameObject[] Abils(GameObject parent)
    {
        GameObject box = UI("abilities", parent);
        GameObject[] a = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            a[i] = Img("abil" + i, box).gameObject;
            a[i].AddComponent<InfoPopupAbilHandler>();
        }
        return a;
    }

    static GameObject UI(string name, GameObject parent)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    static Text Txt(string name, GameObject parent, string text)
    {
        Text t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent)
    {
        return UI(name, parent).AddComponent<Image>();
    }

    static Scrollbar Bar(string name, GameObject parent)
    {
        return UI(name, parent).AddComponent<Scrollbar>();
    }

    static GameObject Btn(string name, GameObject parent, string label, UnityAction click)
    {
        GameObject g = Img(name, parent).gameObject;
        g.AddComponent<Button>().onClick.AddListener(click);
        Txt("label", g, label);
        return g;
    }

    // The unit's EventTrigger as in the scene: pointer enter/exit to MouseEnter/MouseLeave, click to Click.
    static void AddTrigger(GameObject g, UnityAction<BaseEventData> click)
    {
        EventTrigger trigger = g.AddComponent<EventTrigger>();
        Templates.PointerRelay relay = g.AddComponent<Templates.PointerRelay>();
        Entry(trigger, EventTriggerType.PointerEnter, relay.Enter);
        Entry(trigger, EventTriggerType.PointerExit, relay.Exit);
        Entry(trigger, EventTriggerType.PointerClick, click);
    }

    static void Entry(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> call)
    {
        EventTrigger.Entry e = new EventTrigger.Entry();
        e.eventID = type;
        e.callback.AddListener(call);
        trigger.triggers.Add(e);
    }
}
