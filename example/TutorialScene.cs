/*
 * Composition of scene "tutorial" (build index 3): the battle scene's camera and HUD (BattleHud), one friendly corvette
 * against three enemy fighters with tutorial HP, and over them the tutorial: the opening dialog (Tutorial,
 * TutorialCallbacks), the ten step layers with their Next buttons (TutorialControllerHelper), the finish dialog, the
 * pointer arrows and the fade-in layer (TutorialStarter). TutorialController gets the ships' parts and the HUD buttons.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Kino;
using UnityStandardAssets.ImageEffects;
using static SceneParts;

public static class TutorialScene
{
    public static void Register()
    {
        Host.RegisterScene("tutorial", 3, Build);
    }

    static void Build()
    {
        Templates.getInstance();
        GameStorage.getInstance();
        GameObject cam = Camera(States.currentZoom, typeof(Bloom), typeof(ColorCorrectionCurves), typeof(AnalogGlitch));
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        BattleHud.Build(canvas, cam);

        // the fleets: ships head along local -y; the ally heads right, the enemies face it
        Quaternion rot = Quaternion.Euler(0f, 180f, 270f);
        FriendlySpaceship ally = Object.Instantiate(Templates.getInstance().GetShipPrefab((int)Templates.PlaneTemplates.AllyCorvette), new Vector3(-12f, 0f, 0f), rot).GetComponent<FriendlySpaceship>();
        EnemySpaceship[] enemies = new EnemySpaceship[3];
        for (int i = 0; i < 3; i++)
        {
            enemies[i] = Object.Instantiate(Templates.getInstance().GetShipPrefab((int)Templates.PlaneTemplates.EnemyHeavyFighter), new Vector3(12f, 5f * (i - 1), 0f), rot * Quaternion.Euler(0f, 0f, 180f)).GetComponent<EnemySpaceship>();
            enemies[i].TUTORIAL_FIGHTER_HP = true;
        }
        EnemySpaceship enemy = enemies[0];   // getEnemy(0): the first to start

        GameObject root = Panel("tutorial", canvas);
        TutorialController tc = root.AddComponent<TutorialController>();
        Tutorial tut = root.AddComponent<Tutorial>();
        TutorialCallbacks cb = root.AddComponent<TutorialCallbacks>();
        TutorialControllerHelper h = root.AddComponent<TutorialControllerHelper>();
        tc.canvas = canvas;

        // the parts the steps highlight: the ally's mesh, path line, attack icon and its ability icon, the enemy's mesh
        tc.allyShip = ally.gameObject;
        ally.gameObject.AddComponent<LineRenderer>();
        tc.allyShipMesh = ally.shipMesh;
        tc.allyAttackIcon = ally.attackIcon;
        ally.attackIcon.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("gui/attack_icon");
        tc.allyAbil = World("abil_icon", ally.attackIcon, Templates.AbilitiesIcons.getIcon(Abilities.AbilityType.homingMissle, false));
        tc.allyAbil.transform.localPosition = new Vector3(1f, 0f, 0f);
        Trigger(tc.allyAbil, null, null, () => ally.onAbilitySwitched(1));   // a tap switches the ability it shows, the ally's first
        tc.enemyShipMesh = enemy.shipMesh;
        tc.allyAttackIconArrow = Arrow(World("attack_icon_arrow", ally.attackIcon, null));
        tc.allyAbilIconArrow = Arrow(World("abil_icon_arrow", tc.allyAbil, null));
        tc.allyMeshArrow = Arrow(World("ally_mesh_arrow", ally.gameObject, null));
        tc.enemyMeshArrow = Arrow(World("enemy_mesh_arrow", enemy.gameObject, null));

        // the HUD's buttons
        tc.playButton = HudButton(canvas, "turnBut");
        tc.zalp = HudButton(canvas, "zalpBut");
        tc.pauseButton = HudButton(canvas, "pauseBut");
        tc.zoomIn = HudButton(canvas, "zoomInBut");
        tc.zoomOut = HudButton(canvas, "zoomOutBut");
        tc.leftArrow = HudButton(canvas, "leftArrowBut");
        tc.rightArrow = HudButton(canvas, "rightArrowBut");

        // the step layers (one parent: TutorialController rewrites their texts) and the arrows at the HUD
        GameObject steps = Panel("steps", root);
        tc.step1Layer = Layer(steps, 1, "Welcome, commander. This battle teaches you the basics.");
        Next(tc.step1Layer, h.finishStep1);
        tc.step2Layer = Layer(steps, 2, "This is your ship. Drag its attack icon to plan where it flies this turn.");
        tc.step2LayerNextBut = Next(tc.step2Layer, h.finishStep2, false);
        tc.step3Layer = Layer(steps, 3, "A ship turns and flies only so far in a turn; the icon stays in reach. Drag it again.");
        tc.step4Layer = Layer(steps, 4, "Click an ability icon to use the ability this turn.");
        tc.step4LayerNextBut = Next(tc.step4Layer, h.finishStep4, false);
        tc.step5Layer = Layer(steps, 5, "Click End Turn button or press Space to execute turn.");
        tc.step6Layer = Layer(steps, 6, "Click your ship to see its info.");
        tc.step6LayerNextBut = Next(tc.step6Layer, h.finishStep6, false);
        tc.step7Layer = Layer(steps, 7, "Click an enemy ship to see its info and gun arcs.");
        tc.step7LayerNextBut = Next(tc.step7Layer, h.finishStep7, false);
        tc.step8Layer = Layer(steps, 8, "The forward buttons plan a straight flight at full or least range.");
        Next(tc.step8Layer, h.finishStep8);
        tc.step9Layer = Layer(steps, 9, "Salvo launches every ready missile at once. Click an arrow to switch to another ship.");
        tc.step9LayerNextBut = Next(tc.step9Layer, h.finishStep9, false);
        tc.step10Layer = Layer(steps, 10, "That is all. Now win the battle!");
        Next(tc.step10Layer, h.finishStep10).GetComponent<Button>().onClick.AddListener(tc.openFinishDialog);
        tc.runButArrow = Arrow(Image("run_but_arrow", root, Pointer));
        tc.switchButArrow = Arrow(Image("switch_but_arrow", root, Pointer));
        tc.zalpArrow = Arrow(Image("zalp_arrow", root, Pointer));
        tc.trajectoryArrow = Arrow(Image("trajectory_arrow", root, Pointer));

        // the dialogs: OK starts step 1 (and shows its layer), Skip leaves the battle to the player
        GameObject dialog = tut.tutorialDialog = Panel("tutorialDialog", root, false);
        Label("text", dialog, "Welcome to the tutorial battle. Learn how to command your fleet?");
        Btn("ok", dialog, "OK", cb.tutorialOkFunc, Pointer).GetComponent<Button>().onClick.AddListener(() => tc.step1Layer.SetActive(true));
        Btn("skip", dialog, "Skip", cb.tutorialSkipFunc, Pointer);
        GameObject finish = tc.finishDialog = Panel("finishDialog", root, false);
        Label("text", finish, "Tutorial complete. Return to the menu?");
        Btn("yes", finish, "Yes", h.finishTutorial, Pointer);
        Btn("no", finish, "No", tc.closeFinishDialog, Pointer);

        GameObject fade = Image("fadeLayer", root, Pointer);
        fade.GetComponent<Image>().color = Color.black;
        root.AddComponent<TutorialStarter>().fadeLayer = fade;
    }

    static GameObject HudButton(GameObject canvas, string name)
    {
        foreach (Button b in canvas.GetComponentsInChildren<Button>(true))
            if (b.gameObject.name == name)
                return b.gameObject;
        return null;
    }

    static GameObject Layer(GameObject parent, int n, string text)
    {
        GameObject layer = Panel("step" + n + "Layer", parent, false);
        Label("text", layer, text);
        return layer;
    }

    static GameObject Arrow(GameObject g)
    {
        if (g.GetComponent<Image>() != null)
            g.AddComponent<ArrowTutorialAnimate>();
        else
            g.AddComponent<ArrowTutorialAnimateSprite>();
        g.SetActive(false);
        return g;
    }

    static GameObject World(string name, GameObject parent, Sprite sprite)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        g.AddComponent<SpriteRenderer>().sprite = sprite ?? Pointer;
        return g;
    }

    static Sprite Pointer => Resources.Load<Sprite>("gui/tutorial_arrow");   // the tutorial's images show the arrow

    // a step layer's Next button (hidden where the step waits for the player's move)
    static GameObject Next(GameObject layer, UnityAction click, bool active = true)
    {
        GameObject g = Btn("next", layer, "Next", click, Pointer);
        g.SetActive(active);
        return g;
    }
}
