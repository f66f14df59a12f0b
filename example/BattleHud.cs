/*
 * The battle scenes' interface: HUD panel, pause panel, info popup (PostprocessEnabler, GameGuiBehaviour, ...).
 * Canvas: UIEnabler (switches "hud", hidden until the prewarp ends and during turns), InfoPopupController,
 * AbilPopupManager; "hud" holds mainPanel and the info popup; the pause and settings panels lie beside it.
 * The camera gets CameraController (view, zoom, focus) and the image effects that PostprocessEnabler switches; the
 * interference wave sweeps the view.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Kino;
using static SceneParts;

public static class BattleHud
{
    public static void Build(GameObject canvas, GameObject camera)
    {
        if (camera.GetComponent<ColorCorrectionCurves>() == null) camera.AddComponent<ColorCorrectionCurves>();
        if (camera.GetComponent<Bloom>() == null) camera.AddComponent<Bloom>();
        if (camera.GetComponent<AnalogGlitch>() == null) camera.AddComponent<AnalogGlitch>();
        CameraController cc = camera.AddComponent<CameraController>();
        new GameObject("music").AddComponent<AudioSurvivour>();   // removes itself where the menu's music plays on
        InterferenceWave iw = new GameObject("interferenceWave").AddComponent<InterferenceWave>();
        iw.wave = new GameObject("wave");
        iw.wave.transform.SetParent(iw.transform);
        iw.wave.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("effects/interference_wave");
        iw.autoscale = iw.autoscaleSpeed = true;

        GameObject hud = Panel("hud", canvas, false);
        canvas.AddComponent<UIEnabler>().canvas = hud;

        // the HUD: mainPanel's child 10 is the manual missile button, with the GameGuiBehaviour that
        // PostprocessEnabler looks up (helpPanel stays null: no help pages in battle)
        PostprocessEnabler pe = new GameObject("PostprocessEnabler").AddComponent<PostprocessEnabler>();
        GameObject main = Panel("mainPanel", hud);
        Btn("turnBut", main, "Turn (Space)", () => GameStorage.getInstance().launchStep());
        Btn("leftArrowBut", main, "< (Q)", cc.FocusPrev);
        Btn("rightArrowBut", main, "> (E)", cc.FocusNext);
        Btn("zalpBut", main, "Salvo (T)", () => GameStorage.getInstance().setRocketsAndThorpeds());
        GameObject forward = Btn("forwardBut", main, "Forward (F)", null);
        GameObject forwardMin = Btn("forwardMinBut", main, "Forward, min (B)", null);
        Btn("zoomInBut", main, "+", cc.ZoomIn);
        Btn("zoomOutBut", main, "-", cc.ZoomOut);
        Btn("settingsBut", main, "Settings (O)", () => { main.SetActive(false); SettingsController.Show(false); });
        Btn("pauseBut", main, "Pause (Esc)", pe.enablePauseMenu);
        GameObject missle = Btn("missleManualBut", main, "Manual missile (M)", null);
        GameGuiBehaviour ggb = missle.AddComponent<GameGuiBehaviour>();
        missle.AddComponent<MissleManualButton>();
        forward.GetComponent<Button>().onClick.AddListener(ggb.ForwardTrajectoryCallback);
        forwardMin.GetComponent<Button>().onClick.AddListener(ggb.ForwardTrajectoryMinCallback);

        // the info popup of the selected ship, with its hover hints
        InfoPopupController ipc = InfoPopup(canvas, hud);
        ipc.infoPopup.AddComponent<InfoPopupPanelHandler>();
        InfoPopupNameHandler nh = ipc.nameText.AddComponent<InfoPopupNameHandler>();
        Trigger(ipc.nameText, nh.MouseEnter, nh.MouseLeave);
        Hint(ipc.speedText.gameObject, "Speed");
        Hint(ipc.turnrateText.gameObject, "Turn rate");

        // the pause panel (Esc) and the settings panel (O)
        pe.myCam = camera;
        pe.allToggle = canvas;
        pe.mainPanel = main;
        GameObject pause = pe.pausePanel = Panel("pausePanel", canvas, false);
        pe.missionNameLabel = Label("missionName", pause, "").gameObject;
        pe.missionDescLabel = Label("missionDesc", pause, "").gameObject;
        GameGuiBehaviour pauseGgb = pause.AddComponent<GameGuiBehaviour>();
        Btn("resumeBut", pause, "Resume", pauseGgb.ResumeCallback);
        Btn("exitBut", pause, "Leave the battle", pauseGgb.ExitCallback);

        GameObject settings = SettingsPanel(canvas,
            new UnityAction<bool>[] { SettingsController.AdvancedFXValueChanged, SettingsController.GlitchEffectValueChanged, SettingsController.ExplosionsFlashValueChanged,
                SettingsController.RenderStarsValueChanged, SettingsController.ManualRocketHomingValueChanged, SettingsController.ManualThorpedeHomingValueChanged },
            new UnityAction<float>[] { SettingsController.MusicSliderChanged, SettingsController.SoundSliderChanged, SettingsController.ScrollSensSliderChanged,
                SettingsController.ZoomSensSliderChanged },
            SettingsController.SwitchToPrevResolution, SettingsController.SwitchToNextResolution);
        SettingsController.eraseDataButton = Panel("eraseData", settings, false);
        Btn("backBut", settings, "Back", settings.AddComponent<GameGuiBehaviour>().HideSettingsCallback);

        AchievementsPopup.Build(canvas);

        AbilPopupManager apm = canvas.AddComponent<AbilPopupManager>();
        apm.popup = Panel("abilPopup", canvas, false);
        apm.name = Label("name", apm.popup, "");
        apm.desc = Label("desc", apm.popup, "");
    }

    static InfoPopupController InfoPopup(GameObject canvas, GameObject hud)
    {
        InfoPopupController ipc = canvas.AddComponent<InfoPopupController>();
        GameObject popup = ipc.infoPopup = Panel("info_popup", hud, false);
        ipc.nameText = Label("name", popup, "").gameObject;
        ipc.class_text = Label("class", popup, "");
        ipc.hpBar = Panel("hp_bar", popup);
        ipc.hpBar.AddComponent<Scrollbar>();
        ipc.hpBarText = Label("hp_text", popup, "").gameObject;
        ipc.defectText = Label("defect", popup, "").gameObject;
        ipc.speedText = Label("speed", popup, "");
        ipc.turnrateText = Label("turn_rate", popup, "");
        ipc.abils = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            ipc.abils[i] = Image("abil_" + i, popup);
            ipc.abils[i].AddComponent<InfoPopupAbilHandler>();
        }
        ipc.gunsContainer = Panel("guns", popup);
        return ipc;
    }

    // a value that names itself on hover (InfoPopupSimpleLabelHandler)
    static void Hint(GameObject g, string label)
    {
        InfoPopupSimpleLabelHandler h = g.AddComponent<InfoPopupSimpleLabelHandler>();
        h.Label = label;
        Trigger(g, h.MouseEnter, h.MouseLeave);
    }
}
