/*
 * Scene "gui" (build index 0): the main menu with its help, plot, credits, exit, campaign/mission and settings panels,
 * the skirmish lobby's animated parts, and the menu's services (store, ads, achievements popup, fader, counters).
 * The scripts sit where they look each other up: MainMenuStarter, MainMenuController, HelpMenuController,
 * InAppCallbacks and InAppEventContoller on the Canvas.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static SceneParts;

public static class GuiScene
{
    /// <summary>
    /// Registers the main menu under scene name "gui" with build index 0.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("gui", 0, Build);
    }

    /// <summary>
    /// The controllers go on the canvas before any button, because each Btn binds a method of an
    /// instance that must already exist.
    /// </summary>
    static void Build()
    {
        Templates.getInstance();
        GameObject cam = Camera(5f, typeof(ColorCorrectionCurves), typeof(Bloom));
        new GameObject("IAP").AddComponent<IAP.InAppManager>();   // first: the expeditions panel asks it in its Start
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        MainMenuStarter m = canvas.AddComponent<MainMenuStarter>();
        MainMenuController mmc = canvas.AddComponent<MainMenuController>();
        HelpMenuController hmc = canvas.AddComponent<HelpMenuController>();
        InAppCallbacks iac = canvas.AddComponent<InAppCallbacks>();
        canvas.AddComponent<InAppEventContoller>();
        new GameObject("music").AddComponent<AudioSurvivour>();
        new GameObject("ADEngine").AddComponent<ADEngine>().IronSourceCallbacksPrefab = Host.NewPrefab("IronSourceCallbacks");

        // main menu
        GameObject main = m.mainMenu = Panel("mainMenu", canvas);
        // Anim returns the button object, so the field holds the animated button itself. Five
        // buttons animate as "mainButtons"; the other four do not.
        m.campBut = Anim(Btn("campBut", main, "Campaign", mmc.GoToCampaignsFromMain), "mainButtons");
        m.skirmBut = Anim(Btn("skirmBut", main, "Skirmish", mmc.GoToSkirmishFromMain), "mainButtons");
        m.expeditionsBut = Anim(Btn("expeditionsBut", main, "Expeditions", iac.GoToExpeditions), "mainButtons");
        m.helpBut = Anim(Btn("helpBut", main, "Help", mmc.GoToHelpFromMain), "mainButtons");
        m.settingsBut = Anim(Btn("settingsBut", main, "Settings", mmc.ShowSettings), "mainButtons");
        Btn("plotBut", main, "Plot", mmc.GoToPlotFromMain);
        Btn("achievementsBut", main, "Achievements", mmc.ShowAchieveMenu);
        Btn("leaderboardBut", main, "Leaderboard", mmc.ShowLeaderboardMenu);
        Btn("exitBut", main, "Exit", mmc.GoToExit);
        GameObject grim = Label("grimReaper", main, "").gameObject;
        // The counter's text field is its own object.
        grim.AddComponent<GrimReaperCounter>().text = grim;
        canvas.AddComponent<FPSCounter>().textForFps = Label("fps", canvas, "").gameObject;

        GameObject exit = m.exitLayer = Panel("exitLayer", canvas, false);
        Label("question", exit, "Exit the game?");
        Btn("yes", exit, "Yes", mmc.ExitGame);
        Btn("no", exit, "No", mmc.NoExit);

        GameObject buy = m.purchase_expeditions_panel = Panel("purchase_expeditions_panel", canvas, false);
        Label("text", buy, "Unlock the expeditions expansion to go past stage 3.");
        Btn("buy", buy, "Buy", iac.BuyExpeditionsExpansionPack);
        Btn("close", buy, "Close", mmc.CloseExpeditionsPurchasePopup);

        // help, credits and plot
        GameObject help = m.helpMenu = Panel("helpMenu", canvas, false);
        GameObject unit = m.helpAnimUnit = Anim(Panel("helpAnimUnit", help), "animationForPausePanel");
        // One scrollbar is shared by the topic links, the ability icons and the Top button.
        Scrollbar bar = m.verticalHelpScrollbar = Panel("helpScrollbar", unit).AddComponent<Scrollbar>();
        GameObject pages = Panel("helpPages", unit);
        string[] topics = { "Basics", "Abilities", "Campaign and skirmish", "Expeditions" };
        string[] texts = {
            "Plan each ship's move, then press the turn button: every ship moves and fires for 3 seconds at once.",
            "Each ship has up to seven abilities. Point at an icon below to read what it does.",
            "Missions open one after another; skirmish stars raise your rank and unlock ships.",
            "Buy ships with credits, warp them in within the fleet points and advance stage by stage." };
        for (int i = 0; i < topics.Length; i++)
        {
            NavigationMenuBeh nav = Label("nav" + i, pages, (i + 1) + ".\t" + topics[i]).gameObject.AddComponent<NavigationMenuBeh>();
            nav.Position = i + 1;
            nav.originalText = topics[i];
            nav.handlingScrollbar = bar;
            // Spreads the links evenly from the top: with 4 topics this gives 1, 0.667, 0.333 and
            // 0. It needs at least two topics, or the divisor is zero.
            nav.anchorPosition = 1f - i / (topics.Length - 1f);
            Trigger(nav.gameObject, nav.NavPointerEnter, nav.NavPointerExit, nav.NavPointerClick);
        }
        // Pages are added after all four links, so the children run nav0 to nav3, then page0 to
        // page3, then the ability icons.
        for (int i = 0; i < topics.Length; i++)
            Label("page" + i, pages, texts[i]);
        GameObject icons = Panel("abilities", pages);
        // Every AbilityType value gets an icon except none.
        foreach (Abilities.AbilityType t in Enum.GetValues(typeof(Abilities.AbilityType)))
        {
            if (t == Abilities.AbilityType.none) continue;
            HelpMenuAbilHelper h = Image(t.ToString(), icons, Templates.AbilitiesIcons.getIcon(t, false)).AddComponent<HelpMenuAbilHelper>();
            h.Type = t;
            h.bar = bar;
            Trigger(h.gameObject, h.AbilPointerEnter, h.AbilPointerExit, null);
        }
        // The Top button is created without a callback, and its own TopButton.Handle is attached
        // once the component exists.
        TopButton top = Btn("topBut", unit, "Top", null).AddComponent<TopButton>();
        top.bar = bar;
        top.GetComponent<Button>().onClick.AddListener(top.Handle);
        Btn("creditsBut", unit, "Credits", mmc.GoToCreditsFromHelp);
        Btn("backBut", unit, "Back", mmc.GoToMainFromHelp);

        GameObject credits = m.creditsPanel = Panel("creditsPanel", canvas, false);
        Label("text", credits, "Design, code and art: the development team. Thanks for playing!");
        Btn("backBut", credits, "Back", mmc.GoToHelpFromCredits);

        GameObject plot = m.plotMenu = Panel("plotMenu", canvas, false);
        GameObject plotUnit = m.plotAnimUnit = Anim(Panel("plotAnimUnit", plot), "animUnitHelp");
        Label("text", plotUnit, "Raiders from beyond the border strike at the colonies. The fleet is all that stands between them and home.");
        Btn("backBut", plotUnit, "Back", mmc.GoToMainFromPlot);

        // campaigns and their missions
        GameObject camps = m.campaignsMenu = Panel("campaignsMenu", canvas, false);
        // Since C# 5, each foreach iteration captures its own ci, so every button selects its own
        // campaign.
        foreach (Templates.CampaignInfo ci in Templates.getInstance().campaignsList)
            Btn("campaign" + ci.id, camps, ci.name, () => MainMenuStarter.getInstance().selectCampaign(ci));

        GameObject missions = m.missionsMenu = Panel("missionsMenu", canvas, false);
        m.descriptionPanel = Panel("descriptionPanel", missions);
        Label("title", m.descriptionPanel, "");
        Label("description", m.descriptionPanel, "");
        m.main_missionScrollview = Panel("main_missionScrollview", missions);
        m.dog_missionScrollview = Panel("dog_missionScrollview", missions);
        foreach (Templates.CampaignInfo ci in Templates.getInstance().campaignsList)
        {
            // Campaign id 0 fills the main list; every other id goes to the dogfight list.
            GameObject view = ci.id == 0 ? m.main_missionScrollview : m.dog_missionScrollview;
            Scrollbar list = view.AddComponent<Scrollbar>();
            if (ci.id == 0) list.onValueChanged.AddListener(mmc.CampScrollbarValueChanged);   // its position is kept
            for (int i = 0; i < ci.levels.Length; i++)
            {
                // The copy is needed because a for loop shares one i. Without it, every button
                // would select ci.levels.Length.
                int level = i;
                Btn("mission" + i, view, "", () => m.selectLevel(level));
            }
        }
        // Start stays hidden here; it is shown once a level is picked.
        m.start_but = Btn("start_but", missions, "Start", hmc.loadLevel);
        m.start_but.SetActive(false);
        Btn("campaignsBut", missions, "Campaigns", mmc.GoToCampaignsFromMissions);
        Btn("backBut", missions, "Back", mmc.GoToMainFromCampaigns);
        GameObject cheats = Panel("debug", missions);   // the test tools of the mission menu
        Btn("ALL_ENABLE", cheats, "All missions", hmc.ALL_ENABLE);
        Btn("skirmishLevelUp", cheats, "Stars +1", hmc.skirmishLevelUp);
        Btn("skirmishAddLevel", cheats, "Next rank", hmc.skirmishAddLevel);
        Btn("skirmishFullStars", cheats, "All stars", hmc.skirmishFullStars);

        // the skirmish lobby's animated parts (its panels come from FleetPanels)
        GameObject skirm = Panel("skirmishMenu", canvas, false);
        ScrollRect modes = (m.scrollbar = Panel("scrollbar", skirm)).AddComponent<ScrollRect>();
        modes.onValueChanged.AddListener(mmc.onValue);
        (modes.content = (RectTransform)Panel("lobbies", m.scrollbar).transform).sizeDelta = new Vector2(200f, 100f);  // two views wide
        Btn("scrollLeft", skirm, "<", mmc.scrollBut2);   // +300 px/s: the content moves right, the view goes left
        Btn("scrollRight", skirm, ">", mmc.scrollBut1);
        // Both containers are assigned before FleetPanels.Build, which reads them from
        // MainMenuStarter.
        m.skirmAvailableContainer = Anim(Panel("skirmAvailableContainer", skirm), "skirmContainer");
        m.skirmRankContainer = Anim(Panel("skirmRankContainer", skirm), "skirmContainer");
        m.skirmBackBut = Anim(Btn("skirmBackBut", skirm, "Back", mmc.GoToMainFromSkirmish), "mainButSkirm");
        m.skirmBattleBut = Anim(Btn("skirmBattleBut", skirm, "Battle", mmc.GoToBattleFromSkirmish), "mainButSkirm");

        GameObject settings = SettingsPanel(canvas,
            new UnityAction<bool>[] { mmc.AdvancedFXValueChanged, mmc.GlitchEffectValueChanged, mmc.ExplosionsFlashValueChanged, mmc.RenderStarsValueChanged,
                mmc.ManualRocketHomingValueChanged, mmc.ManualThorpedeHomingValueChanged },
            new UnityAction<float>[] { mmc.MusicSliderChanged, mmc.SoundSliderChanged, mmc.ScrollSensitivitySliderChanged, mmc.ZoomSensitivitySliderChanged },
            mmc.ResolutionChangePrev, mmc.ResolutionChangeNext);
        // Finds the first Toggle under settings, inactive ones included. A toggle created ahead of
        // it would change which one this picks up.
        Toggle fx = settings.GetComponentInChildren<Toggle>(true);   // postprocessEnabled
        PostprocessSwitcher ps = canvas.AddComponent<PostprocessSwitcher>();   // applies the saved value at the menu's start
        ps.myCam = cam;
        ps.toggle = fx.gameObject;
        fx.onValueChanged.AddListener(ps.SwitchFunction);
        // The windowed toggle is handled by a click trigger, not by onValueChanged, and the call
        // passes null.
        Trigger(Toggle("windowed", settings, null).gameObject, null, null, () => mmc.OnWindowedClick(null));
        // Instance is read only at click time, so the expedition manager, built a few lines later,
        // exists by then.
        SettingsController.eraseDataButton = Btn("eraseData", settings, "Erase expedition progress", () => ExpeditionScreenManager.Instance.ShowResettingDataPanel());
        Btn("backBut", settings, "Back", mmc.HideSettings);

        // Runs after the skirmish containers exist; the expedition panels follow.
        FleetPanels.Build(canvas);
        ExpeditionPanels.Build(canvas);

        // popups and the fader above everything
        AchievementsRewardSystem ars = canvas.AddComponent<AchievementsRewardSystem>();
        ars.achievePanel = Panel("achievePanel", canvas, false);
        ars.achieveIcon = Image("icon", ars.achievePanel, null);
        ars.achieveName = Label("name", ars.achievePanel, "").gameObject;
        ars.achieveReward = Label("reward", ars.achievePanel, "").gameObject;
        Btn("ok", ars.achievePanel, "OK", ars.OK_Reward);
        AbilPopupManager apm = canvas.AddComponent<AbilPopupManager>();
        apm.popup = Panel("abilPopup", canvas, false);
        apm.name = Label("name", apm.popup, "");
        apm.desc = Label("desc", apm.popup, "");
        // Added last, so the fader sits above every panel built before it.
        canvas.AddComponent<Fader>().Panel = Image("fader", canvas, null).GetComponent<Image>();
    }
}
