/*
 * Composition of scene "battle" (build index 1): campaign, skirmish and dogfight battles. The camera with its image
 * effects, the canvas with the HUD and the ship info popup (BattleHud), 15 fleet spawn points for FleetSpawner (the
 * player's side, on the left, heading right) and asteroids. GameStorage spawns the fleets and runs the battle when the
 * scene has loaded.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Kino;
using static SceneParts;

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
        GameObject cam = Camera(States.currentZoom, typeof(Bloom), typeof(ColorCorrectionCurves), typeof(AnalogGlitch));
        BattleHud.Build(new GameObject("Canvas", typeof(RectTransform)), cam);

        for (int i = 0; i < 15; i++)
        {
            GameObject spawn = new GameObject("fleet_spawn_" + i);
            spawn.tag = "fleet_spawn";
            spawn.transform.position = new Vector3(-25f - 5f * (i / 5), 5f * (i % 5 - 2), 0f);
            spawn.transform.eulerAngles = new Vector3(0f, 180f, 270f);
        }
        new GameObject("FleetSpawner").AddComponent<FleetSpawner>();
        new GameObject("ADSRessurectionHelper").AddComponent<ADSRessurectionHelper>();

        Vector3[] asteroids = { new Vector3(0f, 22f, 0f), new Vector3(-6f, -24f, 0f), new Vector3(10f, -30f, 0f) };
        for (int i = 0; i < asteroids.Length; i++)
        {
            GameObject a = new GameObject("asteroid_" + i);
            a.transform.position = asteroids[i];
            a.AddComponent<CircleCollider2D>().radius = 2f;
            a.AddComponent<Asteroid>();
            a.layer = LayerMask.NameToLayer("common_obstacles");   // the enemy's FindObstacles looks for it
        }
    }
}
