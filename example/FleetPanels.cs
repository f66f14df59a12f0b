/*
 * Scene "gui": the fleet set-up panel (FleetManager) and the skirmish and dogfight lobbies (SkirmishController,
 * DogfightSkirmishController). The scripts sit on an always active "fleetPanels" object (their Start registers them);
 * the panels they open start hidden. The lobbies fill the skirmish menu's rank and ship containers (GuiScene's).
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class FleetPanels
{
    public static void Build(GameObject canvas)
    {
        Templates.getInstance();
        GameObject holder = UI("fleetPanels", canvas);

        // fleet set-up
        FleetManager f = holder.AddComponent<FleetManager>();
        GameObject panel = f.ManageFleetPanel = UI("ManageFleetPanel", canvas, false);
        f.MissionName = Txt("mission_name", panel, "");
        f.RankImg = Img("rank_img", panel);
        f.RankText = Txt("rank", panel, "");
        GameObject available = UI("available_ships", panel);
        f.AvailableShipsContent = UI("content", available);
        f.AvailableBar = Bar("bar", available);
        f.SelectedShipsCount = Txt("selected_count", panel, "");
        f.FleetPoints = Txt("fleet_points", panel, "");
        f.SelectedShipsContent = UI("selected_ships", panel);
        f.SelNo = Txt("no_selection", panel, "Select a ship").gameObject;
        GameObject info = f.SelYes = UI("info", panel, false);
        f.Info_ShipClass = Txt("class", info, "");
        f.Info_ShipIcon = Img("icon", info);
        f.Info_ShipDesc = Txt("desc", info, "");
        f.Info_TechSpec = Txt("tech", info, "");
        f.Info_Cost = Txt("cost", info, "");
        f.Info_WeaponsContainer = UI("weapons", info);
        f.ScrollbarForGuns = Bar("guns_bar", info);
        f.Info_Abils = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            f.Info_Abils[i] = Img("abil" + i, info).gameObject;
            f.Info_Abils[i].AddComponent<InfoPopupAbilHandler>().bar = f.ScrollbarForGuns;
        }
        f.AddRemoveButton = Btn("add_remove_button", panel, "Add", f.AddRemoveClick);
        f.AddRemoveButtonText = f.AddRemoveButton.GetComponentInChildren<Text>();
        f.StartButton = Btn("start_button", panel, "Start", f.StartButClick);
        Btn("back_button", panel, "Back", f.Hide);

        // the lobbies; skirmishMenu is shown by their enableSkirmishMode
        MainMenuStarter m = canvas.GetComponent<MainMenuStarter>();
        GameObject rankContainer = m != null && m.skirmRankContainer != null ? m.skirmRankContainer : UI("skirmRankContainer", canvas);
        GameObject shipsContainer = m != null && m.skirmAvailableContainer != null ? m.skirmAvailableContainer : UI("skirmAvailableContainer", canvas);
        GameObject menu = rankContainer.transform.parent.gameObject;

        SkirmishController sc = holder.AddComponent<SkirmishController>();
        sc.skirmishPanel = menu;
        GameObject rank = UI("skirmish_rank", rankContainer);
        sc.rank_img = Img("rank_img", rank).gameObject;
        sc.rankName = Txt("rank_name", rank, "").gameObject;
        sc.progress_bar_unit = Bar("progress_bar", rank).gameObject;
        sc.progress_bar_text = Txt("progress", rank, "").gameObject;
        sc.nextShipLabel = Txt("next_ship", rank, "").gameObject;
        GameObject ships = UI("skirmish_ships", shipsContainer);
        Txt("caption", ships, "Your fleet:");
        sc.availableShipsContainer = UI("content", ships);
        sc.Bar = Bar("bar", ships);

        DogfightSkirmishController dsc = holder.AddComponent<DogfightSkirmishController>();
        dsc.skirmishPanel = menu;
        rank = UI("dogfight_rank", rankContainer);
        dsc.rank_img = Img("rank_img", rank).gameObject;
        dsc.rankName = Txt("rank_name", rank, "").gameObject;
        dsc.progress_bar_unit = Bar("progress_bar", rank).gameObject;
        dsc.progress_bar_text = Txt("progress", rank, "").gameObject;
        dsc.nextShipLabel = Txt("next_ship", rank, "").gameObject;
        ships = UI("dogfight_ships", shipsContainer);
        Txt("caption", ships, "Your squadron:");
        dsc.availableShipsText = Txt("ships", ships, "").gameObject;
    }

    static GameObject UI(string name, GameObject parent, bool active = true)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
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

    static GameObject Btn(string name, GameObject parent, string text, UnityAction click)
    {
        GameObject g = Img(name, parent).gameObject;
        g.AddComponent<Button>().onClick.AddListener(click);
        Txt("label", g, text);
        return g;
    }
}
