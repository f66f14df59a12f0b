/*
 * Scene "expedition" (build index 2): the expedition battle. ExpeditionFleetSpawner places the warped-in fleet and the
 * setup's enemies at its 15 + 15 spawn points, ExpeditionMapObjectsSpawner scatters asteroids, and ExpeditionWinLose
 * shows the results window when GameStorage ends the battle.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class ExpeditionScene
{
    public static void Register()
    {
        Host.RegisterScene("expedition", 2, Build);
    }

    static void Build()
    {
        Templates.getInstance();
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        Camera c = cam.AddComponent<Camera>();
        c.orthographic = true;
        c.orthographicSize = 10f;
        cam.transform.position = new Vector3(0f, 0f, -10f);
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        BattleHud.Build(canvas, cam);

        // the fleets face each other across x = 0 (ships head along their local -y); rows of five, slots 1..6 in front
        ExpeditionFleetSpawner spawner = new GameObject("ExpeditionFleetSpawner").AddComponent<ExpeditionFleetSpawner>();
        spawner.SpawnPoints = new GameObject[15];
        spawner.EnemySpawnPoints = new GameObject[15];
        for (int i = 0; i < 15; i++)
        {
            spawner.SpawnPoints[i] = Point("spawn" + (i + 1), spawner.gameObject, new Vector3(-15f - i / 5 * 4f, (i % 5 - 2) * 4f, 0f), 90f);
            spawner.EnemySpawnPoints[i] = Point("enemy_spawn" + (i + 1), spawner.gameObject, new Vector3(15f + i / 5 * 4f, (i % 5 - 2) * 4f, 0f), -90f);
        }

        ExpeditionMapObjectsSpawner map = new GameObject("ExpeditionMapObjectsSpawner").AddComponent<ExpeditionMapObjectsSpawner>();
        GameObject asteroid = Host.NewPrefab("asteroid");
        asteroid.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("asteroids/asteroid");
        asteroid.AddComponent<CircleCollider2D>();
        asteroid.AddComponent<Asteroid>();
        map.Asteroids = new[] { asteroid };

        // the results window: battle results, new rank, and the ad offer
        ExpeditionWinLose w = canvas.AddComponent<ExpeditionWinLose>();
        w.Panel = UI("results_panel", canvas);
        w.StageText = Txt("stage", w.Panel);
        w.BattleResultsBlock = UI("battle_results", w.Panel);
        GameObject r = w.BattleResultsBlock;
        w.ExpLabel = Txt("exp_label", r, "Experience").gameObject;
        w.ExpDestroyed = Txt("exp_destroyed", r);
        w.ExpSmallerBonus = Txt("exp_smaller_fleet", r);
        w.ExpBattleBonus = Txt("exp_battle_bonus", r);
        w.ExpTotal = Txt("exp_total", r);
        Txt("cr_label", r, "Credits");
        w.CrDestroyed = Txt("cr_destroyed", r);
        w.CrShipRepair = Txt("cr_repair", r);
        w.CrBattleBonus = Txt("cr_battle_bonus", r);
        w.CrTotal = Txt("cr_total", r);
        w.ExpBar = UI("exp_bar", r);
        w.XpBar = w.ExpBar.AddComponent<Scrollbar>();
        w.XpEarnedBar = UI("earned", w.ExpBar).AddComponent<Scrollbar>();
        w.XpBarText = Txt("xp", w.ExpBar);
        w.AdsContainer = UI("ads", r);
        w.AdsText = Txt("text", w.AdsContainer);
        Btn("watch_button", w.AdsContainer, "Watch", w.ShowVideo);
        Btn("next_button", r, "Next", w.ResultsNextCallback);
        w.NewRankBlock = UI("new_rank", w.Panel);
        w.NewRankImg = UI("rank_img", w.NewRankBlock).AddComponent<Image>();
        w.NewRankName = Txt("rank", w.NewRankBlock);
        w.ShipsUnlockedObj = UI("ships_unlocked", w.NewRankBlock);
        w.ShipsUnlockedLabel = Txt("ships", w.ShipsUnlockedObj);
        w.FpLimit = Txt("fp_limit", w.NewRankBlock, "Fleet points limit increased").gameObject;
        Btn("next_button", w.NewRankBlock, "Next", w.RankNextCallback);
        w.NewRankBlock.SetActive(false);
        w.Panel.SetActive(false);

        canvas.AddComponent<Fader>().Panel = UI("fader", canvas).AddComponent<Image>();
    }

    static GameObject Point(string name, GameObject parent, Vector3 pos, float angle)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        g.transform.position = pos;
        g.transform.rotation = Quaternion.Euler(0f, 0f, angle);
        return g;
    }

    static GameObject UI(string name, GameObject parent)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    static Text Txt(string name, GameObject parent, string text = "")
    {
        Text t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static void Btn(string name, GameObject parent, string label, UnityAction click)
    {
        GameObject g = UI(name, parent);
        g.AddComponent<Image>();
        g.AddComponent<Button>().onClick.AddListener(click);
        Txt("label", g, label);
    }
}
