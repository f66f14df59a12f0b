/*
 * Composition of scene "battle" (build index 1): campaign, skirmish and dogfight battles. The camera with its image
 * effects, the canvas with the HUD (BattleHud) and the ship info popup, 15 fleet spawn points for FleetSpawner (the
 * player's side, on the left, heading right) and asteroids. GameStorage spawns the fleets and runs the battle when the
 * scene has loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Kino;

public static class BattleScene
{
    public static void Register()
    {
        Host.RegisterScene("battle", 1, Build);
    }

    static void Build()
    {
        Templates.getInstance();
        GameStorage.getInstance();
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        Camera c = cam.AddComponent<Camera>();
        c.orthographic = true;
        c.orthographicSize = States.currentZoom;
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.AddComponent<Bloom>();
        cam.AddComponent<ColorCorrectionCurves>();
        cam.AddComponent<AnalogGlitch>();

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        InfoPopup(canvas);
        BattleHud.Build(canvas, cam);

        for (int i = 0; i < 15; i++)
        {
            GameObject spawn = new GameObject("fleet_spawn_" + i);
            spawn.tag = "fleet_spawn";
            spawn.transform.position = new Vector3(-25f - 5f * (i / 5), 5f * (i % 5 - 2), 0f);
            spawn.transform.eulerAngles = new Vector3(0f, 180f, 270f);
        }
        new GameObject("FleetSpawner").AddComponent<FleetSpawner>();

        Vector3[] asteroids = { new Vector3(0f, 22f, 0f), new Vector3(-6f, -24f, 0f), new Vector3(10f, -30f, 0f) };
        for (int i = 0; i < asteroids.Length; i++)
        {
            GameObject a = new GameObject("asteroid_" + i);
            a.transform.position = asteroids[i];
            a.AddComponent<CircleCollider2D>().radius = 2f;
            a.AddComponent<Asteroid>();
        }
    }

    // The ship info popup (InfoPopupController sets States.infoPopupController; ships show and hide it on selection).
    static void InfoPopup(GameObject canvas)
    {
        GameObject root = UI("InfoPopupController", canvas.transform);
        InfoPopupController ipc = root.AddComponent<InfoPopupController>();
        ipc.infoPopup = UI("info_popup", root.transform);
        Transform p = ipc.infoPopup.transform;
        ipc.nameText = UI("name", p); ipc.nameText.AddComponent<Text>();
        ipc.hpBarText = UI("hp_text", p); ipc.hpBarText.AddComponent<Text>();
        ipc.hpBar = UI("hp_bar", p); ipc.hpBar.AddComponent<Scrollbar>();
        ipc.defectText = UI("defect", p); ipc.defectText.AddComponent<Text>();
        ipc.class_text = UI("class", p).AddComponent<Text>();
        ipc.speedText = UI("speed", p).AddComponent<Text>();
        ipc.turnrateText = UI("turn_rate", p).AddComponent<Text>();
        ipc.gunsContainer = UI("guns", p);
        ipc.abils = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            ipc.abils[i] = UI("abil_" + i, p);
            ipc.abils[i].AddComponent<Image>();
            ipc.abils[i].AddComponent<InfoPopupAbilHandler>();
        }
        ipc.infoPopup.SetActive(false);
    }

    static GameObject UI(string name, Transform parent)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent, false);
        return g;
    }
}
