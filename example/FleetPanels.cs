/*
 * Scene "gui": the fleet set-up panel (FleetManager) and the skirmish and dogfight lobbies (SkirmishController,
 * DogfightSkirmishController). The scripts sit on an always active "fleetPanels" object (their Start registers them);
 * the panels they open start hidden. The lobbies fill the skirmish menu's rank and ship containers (GuiScene's).
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

/// <summary>
/// Builds the fleet set-up panel and both lobbies, and must run after GuiScene has set the skirmish
/// containers.
/// </summary>
public static class FleetPanels
{
    public static void Build(GameObject canvas)
    {
        Templates.getInstance();
        // This holder stays active, so the three controllers on it run their Start. The panels
        // they open are separate objects.
        GameObject holder = Panel("fleetPanels", canvas);

        // fleet set-up
        FleetManager f = holder.AddComponent<FleetManager>();
        // The set-up panel is parented to the canvas, not to the holder.
        GameObject panel = f.ManageFleetPanel = Panel("ManageFleetPanel", canvas, false);
        Trigger(panel, null, null, panel.AddComponent<PanelHandler>().Click);   // a tap beside the ships deselects
        f.MissionName = Label("mission_name", panel);
        f.RankImg = Img("rank_img", panel);
        f.RankText = Label("rank", panel);
        GameObject available = Panel("available_ships", panel);
        f.AvailableShipsContent = Panel("content", available);
        f.AvailableBar = Bar("bar", available);
        f.SelectedShipsCount = Label("selected_count", panel);
        f.FleetPoints = Label("fleet_points", panel);
        f.SelectedShipsContent = Panel("selected_ships", panel);
        f.SelNo = Label("no_selection", panel, "Select a ship").gameObject;
        GameObject info = f.SelYes = Panel("info", panel, false);
        f.Info_ShipClass = Label("class", info);
        f.Info_ShipIcon = Img("icon", info);
        f.Info_ShipDesc = Label("desc", info);
        f.Info_TechSpec = Label("tech", info);
        f.Info_Cost = Label("cost", info);
        f.Info_WeaponsContainer = Panel("weapons", info);
        f.ScrollbarForGuns = Bar("guns_bar", info);
        f.Info_Abils = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            f.Info_Abils[i] = Image("abil" + i, info);
            // Each ability handler here is given the guns scrollbar; ExpeditionPanels' handlers
            // get no bar.
            f.Info_Abils[i].AddComponent<InfoPopupAbilHandler>().bar = f.ScrollbarForGuns;
        }
        f.AddRemoveButton = Btn("add_remove_button", panel, "Add", f.AddRemoveClick);
        // Passing true lets the Text be found even while the button or its label is inactive.
        f.AddRemoveButtonText = f.AddRemoveButton.GetComponentInChildren<Text>(true);
        f.StartButton = Btn("start_button", panel, "Start", f.StartButClick);
        Btn("back_button", panel, "Back", f.Hide);

        // the lobbies; skirmishMenu is shown by their enableSkirmishMode
        MainMenuStarter m = canvas.GetComponent<MainMenuStarter>();
        // GuiScene fills both fields before calling this. Without a MainMenuStarter, or with the
        // fields unset, fallback containers are made directly on the canvas, and then menu below
        // is the canvas itself.
        GameObject rankContainer = m != null && m.skirmRankContainer != null ? m.skirmRankContainer : Panel("skirmRankContainer", canvas);
        GameObject shipsContainer = m != null && m.skirmAvailableContainer != null ? m.skirmAvailableContainer : Panel("skirmAvailableContainer", canvas);
        // Both lobbies use the containers' parent as their panel; in GuiScene that is
        // skirmishMenu.
        GameObject menu = rankContainer.transform.parent.gameObject;

        SkirmishController sc = holder.AddComponent<SkirmishController>();
        sc.skirmishPanel = menu;
        GameObject rank = Panel("skirmish_rank", rankContainer);
        sc.rank_img = Image("rank_img", rank);
        sc.rankName = Label("rank_name", rank).gameObject;
        sc.progress_bar_unit = Bar("progress_bar", rank).gameObject;
        sc.progress_bar_text = Label("progress", rank).gameObject;
        sc.nextShipLabel = Label("next_ship", rank).gameObject;
        GameObject ships = Panel("skirmish_ships", shipsContainer);
        Label("caption", ships, "Your fleet:");
        sc.availableShipsContainer = Panel("content", ships);
        sc.Bar = Bar("bar", ships);

        DogfightSkirmishController dsc = holder.AddComponent<DogfightSkirmishController>();
        dsc.skirmishPanel = menu;
        // The dogfight rank block is a sibling of the skirmish one in the same container.
        rank = Panel("dogfight_rank", rankContainer);
        dsc.rank_img = Image("rank_img", rank);
        dsc.rankName = Label("rank_name", rank).gameObject;
        dsc.progress_bar_unit = Bar("progress_bar", rank).gameObject;
        dsc.progress_bar_text = Label("progress", rank).gameObject;
        dsc.nextShipLabel = Label("next_ship", rank).gameObject;
        ships = Panel("dogfight_ships", shipsContainer);
        Label("caption", ships, "Your squadron:");
        // The dogfight lobby lists its squadron as one text, not a scrollable container.
        dsc.availableShipsText = Label("ships", ships).gameObject;
    }
}
