/*
 * Scene "expedition" (build index 2): the expedition battle. ExpeditionFleetSpawner places the warped-in fleet and the
 * setup's enemies at its 15 + 15 spawn points, ExpeditionMapObjectsSpawner scatters asteroids, nebulae, gas fields and
 * mines, and ExpeditionWinLose shows the results window when GameStorage ends the battle.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

public static class ExpeditionScene
{
    /// <summary>
    /// Registers this builder under scene name "expedition" with build index 2.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("expedition", 2, Build);
    }

    static void Build()
    {
        // The returned instance is discarded here; the map spawner's prefab lines below read the
        // same instance.
        Templates.getInstance();
        // No image-effect types are passed. BattleHud.Build adds ColorCorrectionCurves, Bloom and
        // AnalogGlitch to the camera when they are missing.
        GameObject cam = Camera(10f);
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        BattleHud.Build(canvas, cam);

        // the fleets face each other across x = 0 (ships head along their local -y); rows of five, slots 1..6 in front
        ExpeditionFleetSpawner spawner = new GameObject("ExpeditionFleetSpawner").AddComponent<ExpeditionFleetSpawner>();
        spawner.SpawnPoints = new GameObject[15];
        spawner.EnemySpawnPoints = new GameObject[15];
        for (int i = 0; i < 15; i++)
        {
            // i / 5 (integer division) picks the column and i % 5 − 2 the row. For example, i = 0
            // is at (−15, −8), i = 7 at (−19, 0) and i = 14 at (−23, 8). Rotating 90° turns local
            // −y toward +x, and the enemy's −90° turns it toward −x.
            spawner.SpawnPoints[i] = Point("spawn" + (i + 1), spawner.gameObject, new Vector3(-15f - i / 5 * 4f, (i % 5 - 2) * 4f, 0f), 90f);
            spawner.EnemySpawnPoints[i] = Point("enemy_spawn" + (i + 1), spawner.gameObject, new Vector3(15f + i / 5 * 4f, (i % 5 - 2) * 4f, 0f), -90f);
        }

        ExpeditionMapObjectsSpawner map = new GameObject("ExpeditionMapObjectsSpawner").AddComponent<ExpeditionMapObjectsSpawner>();
        // The asteroid is built at run time as a prefab. Its collider gets no explicit radius,
        // unlike the battle scene's fixed 2, and Asteroids holds this one entry.
        GameObject asteroid = Host.NewPrefab("asteroid");
        asteroid.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("asteroids/asteroid");
        asteroid.AddComponent<CircleCollider2D>();
        asteroid.AddComponent<Asteroid>();
        asteroid.layer = LayerMask.NameToLayer("common_obstacles");   // the enemy's FindObstacles looks for it
        map.Asteroids = new[] { asteroid };
        map.Nebula = Templates.getInstance().nebulaPrefab;
        map.Gas = Templates.getInstance().neutralGasPrefab;
        map.Mine = Templates.getInstance().neutralMinePrefab;

        // the results window: battle results, new rank, and the ad offer
        ExpeditionWinLose w = canvas.AddComponent<ExpeditionWinLose>();
        w.Panel = Panel("results_panel", canvas);
        w.StageText = Label("stage", w.Panel);
        w.BattleResultsBlock = Panel("battle_results", w.Panel);
        GameObject r = w.BattleResultsBlock;
        w.ExpLabel = Label("exp_label", r, "Experience").gameObject;
        w.ExpDestroyed = Label("exp_destroyed", r);
        w.ExpSmallerBonus = Label("exp_smaller_fleet", r);
        w.ExpBattleBonus = Label("exp_battle_bonus", r);
        w.ExpTotal = Label("exp_total", r);
        Label("cr_label", r, "Credits");
        w.CrDestroyed = Label("cr_destroyed", r);
        w.CrShipRepair = Label("cr_repair", r);
        w.CrBattleBonus = Label("cr_battle_bonus", r);
        w.CrTotal = Label("cr_total", r);
        // Two Scrollbars form the XP display: the earned bar is nested inside the exp bar.
        w.ExpBar = Panel("exp_bar", r);
        w.XpBar = w.ExpBar.AddComponent<Scrollbar>();
        w.XpEarnedBar = Panel("earned", w.ExpBar).AddComponent<Scrollbar>();
        w.XpBarText = Label("xp", w.ExpBar);
        w.AdsContainer = Panel("ads", r);
        w.AdsText = Label("text", w.AdsContainer);
        Btn("watch_button", w.AdsContainer, "Watch", w.ShowVideo);
        Btn("next_button", r, "Next", w.ResultsNextCallback);
        w.NewRankBlock = Panel("new_rank", w.Panel);
        w.NewRankImg = Panel("rank_img", w.NewRankBlock).AddComponent<Image>();
        w.NewRankName = Label("rank", w.NewRankBlock);
        w.ShipsUnlockedObj = Panel("ships_unlocked", w.NewRankBlock);
        w.ShipsUnlockedLabel = Label("ships", w.ShipsUnlockedObj);
        w.FpLimit = Label("fp_limit", w.NewRankBlock, "Fleet points limit increased").gameObject;
        Btn("next_button", w.NewRankBlock, "Next", w.RankNextCallback);
        // The new-rank block starts hidden inside the results panel, which is hidden too. Its Next
        // button calls RankNextCallback, while the results block's Next calls ResultsNextCallback.
        w.NewRankBlock.SetActive(false);
        w.Panel.SetActive(false);

        // Added last, so as the canvas's last child it draws above every other panel.
        canvas.AddComponent<Fader>().Panel = Panel("fader", canvas).AddComponent<Image>();
    }

    /// <summary>
    /// Parents a spawn point under the spawner, then sets its world position and a z rotation in
    /// degrees.
    /// </summary>
    static GameObject Point(string name, GameObject parent, Vector3 pos, float angle)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        g.transform.position = pos;
        g.transform.rotation = Quaternion.Euler(0f, 0f, angle);
        return g;
    }
}
