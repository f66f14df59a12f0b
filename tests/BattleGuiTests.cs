/*
 * Plays the battle HUD as a player would, through typed host commands, simulated keys and mouse,
 * and direct calls to the GUI callbacks. It then checks selection, info popups, planned paths,
 * abilities, zoom and off-screen arrows. The constructor starts a fresh rank-0 skirmish and keeps
 * the first friendly ship, the friendly ship with four abilities and the first enemy. Most tests
 * call Ready to wait out the prewarp before acting, while AbilityKeysWaitForThePrewarp skips it so
 * its keys arrive during the prewarp. Find and Text look objects up by name across all scene
 * roots, inactive ones included, so a hidden panel can still be checked.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class BattleGuiTests
{
	FriendlySpaceship falcon, heron;
	EnemySpaceship enemy;

	// A rank-0 skirmish as the lobby starts it: two Falcons and a Heron a side, still in its prewarp
	public BattleGuiTests()
	{
		TestHost.Fresh();
		GameStorage.getInstance().loadSkirmish(true);
		Host.Frames(3);
		falcon = GameStorage.getInstance().friendlyShips[0];
		heron = GameStorage.getInstance().friendlyShips.First(f => f.getPlaneTemplate().abilities.Count == 4);
		enemy = GameStorage.getInstance().enemyShips[0];
	}

	static void Ready()
	{
		// Waits at most 30 half-second steps, 15 seconds of game time, for the prewarp to end; the
		// assert fails the test rather than letting it act mid-prewarp.
		for (int i = 0; i < 30 && States.prewarpInWork; i++)
			Host.Wait(0.5f);
		Assert.False(States.prewarpInWork);
	}

	static void Key(KeyCode k)
	{
		Host.PressKey(k);
		Host.Frame();
	}

	// a line typed into the host, as a player's input
	static void Command(string line)
	{
		var output = new StringWriter();
		HostCommands.Execute(line, output);
		Assert.DoesNotContain("error", output.ToString());
	}

	static GameObject Find(string name)
	{
		// Passing true includes inactive children, so a hidden popup is still found. First throws
		// when no object has that name and takes the first match when several do.
		return Host.SceneRoots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).First(t => t.name == name).gameObject;
	}

	static string Text(string name)
	{
		return Find(name).GetComponent<Text>().text;
	}

	static bool Framed(Component ship)
	{
		// A ship counts as framed when any sprite under its SelectionUnit is enabled, whether its
		// object is active or not.
		return ship.GetComponentInChildren<SelectionUnit>().GetComponentsInChildren<SpriteRenderer>(true).Any(r => r.enabled);
	}

	[Fact]
	public void ATapSelectsAShipWithItsInfoPopupAndDeselectsTheOneBefore()
	{
		Ready();
		Command("click tap_area#4");
		Assert.Same(enemy.gameObject, States.currentSelected);
		Assert.Equal(enemy.ShipName, Text("name"));
		Assert.False(Find("hp_text").activeSelf);
		Assert.True(Framed(enemy));

		Command("click tap_area#3");
		Assert.Same(heron.gameObject, States.currentSelected);
		Assert.False(Framed(enemy));
		Assert.Equal(heron.ShipName, Text("name"));
		Assert.Equal(heron.getHP() + "/" + heron.getPlaneTemplate().hp, Text("hp_text"));
		Assert.Contains(heron.getPlaneTemplate().classname + "-class", Text("class"));
		Assert.Equal(4, Enumerable.Range(0, 7).Count(i => Find("abil_" + i).activeSelf));
		Assert.NotEmpty(Find("guns").GetComponentsInChildren<GunInfoController>());

		heron.onDeselected();
		Assert.False(Find("info_popup").activeSelf);
		Assert.Null(States.currentSelected);
	}

	[Fact]
	public void DraggingTheAttackIconPlansThePathAndTheAbilityKeysActOnTheDraggedShip()
	{
		Ready();
		Vector3 to = falcon.transform.TransformPoint(new Vector3(3, -6, 0)), far = falcon.transform.TransformPoint(new Vector3(0, -50, 0));
		// The target is in falcon's local frame, 3 across and 6 along its local −y. It is written
		// with the invariant culture so the decimal point cannot clash with the comma between the
		// coordinates.
		Command("drag attack_icon#1 " + to.x.ToString(CultureInfo.InvariantCulture) + "," + to.y.ToString(CultureInfo.InvariantCulture) + " 1");
		Assert.True(Vector2.Distance(to, falcon.PlannedPoint) < 0.01f);
		Assert.Equal(Abilities.AbilityType.homingMissle, falcon.ActiveAbility);   // key 1 during the drag
		Assert.Null(States.currentDragIcon);
		Key(KeyCode.Alpha1);                                                        // after it: no ship to act on
		Assert.Equal(Abilities.AbilityType.homingMissle, falcon.ActiveAbility);

		// This target, 50 ahead in local terms, lies past the ship's reach, so the plan is
		// expected to stop at maxRange from the ship.
		Command("drag attack_icon#1 " + far.x.ToString(CultureInfo.InvariantCulture) + "," + far.y.ToString(CultureInfo.InvariantCulture));
		Assert.Equal(falcon.getPlaneTemplate().maxRange, Vector2.Distance(falcon.transform.position, falcon.PlannedPoint), 3);
	}

	[Fact]
	public void HudButtonsSetTheSelectedShipsPlanForTheNextTurn()
	{
		Ready();
		falcon.onSelected();
		GameGuiBehaviour gui = Find("missleManualBut").GetComponent<GameGuiBehaviour>();
		falcon.setTrajectory(falcon.transform.TransformPoint(new Vector3(5, -5, 0)));
		gui.ForwardTrajectoryMinCallback();
		Assert.Equal(new Vector3(0, -falcon.getPlaneTemplate().minRange, 0), falcon.attackIcon.transform.localPosition);

		gui.MissleManualButtonCallback();
		Assert.Equal(Abilities.AbilityType.homingMissle, falcon.ActiveAbility);
		Assert.Equal("gui/missle_manual_on", Find("missleManualBut").GetComponent<Image>().overrideSprite.name);
		gui.MissleManualButtonCallback();
		Assert.Equal(Abilities.AbilityType.none, falcon.ActiveAbility);
	}

	[Fact]
	public void ShortcutsPauseFocusSwitchAbilitiesAndFlyStraight()
	{
		Ready();
		Key(KeyCode.Escape);
		Assert.True(States.inPauseMenu);
		Assert.Equal("Skirmish battle #1", Text("missionName"));
		Find("pausePanel").GetComponent<GameGuiBehaviour>().ResumeCallback();
		Assert.True(Find("mainPanel").activeSelf);

		Key(KeyCode.E);
		Host.Frame();
		Assert.Equal((Vector2)falcon.transform.position, (Vector2)Camera.main.transform.position);

		heron.onSelected();
		Key(KeyCode.Alpha2);
		Assert.Equal(Abilities.AbilityType.shield, heron.ActiveAbility);

		// ahead is the ship's local −y as a world direction. After F and a 3.5-second turn, the
		// ship must have moved within half a degree of it, though its trajectory pointed aside.
		Vector3 from = heron.transform.position, ahead = heron.transform.TransformPoint(new Vector3(0, -1, 0)) - from;
		heron.setTrajectory(heron.transform.TransformPoint(new Vector3(6, -6, 0)));
		Key(KeyCode.F);
		Key(KeyCode.Space);
		Assert.False(Find("hud").activeSelf);     // the HUD hides while the turn runs
		Host.Wait(3.5f);
		Assert.True(Find("hud").activeSelf);
		Assert.True(Vector3.Angle(ahead, heron.transform.position - from) < 0.5f);
	}

	[Fact]
	public void AbilityKeysWaitForThePrewarp()
	{
		heron.onSelected();
		Key(KeyCode.Alpha1);
		Key(KeyCode.Alpha4);
		// Without Ready the keys arrive during the prewarp and leave the ability at none.
		Assert.True(States.prewarpInWork);
		Assert.Equal(Abilities.AbilityType.none, heron.ActiveAbility);
	}

	[Fact]
	public void AbilityTooltipClosesOnAClickAndOpensAgain()
	{
		Ready();
		falcon.onSelected();
		InfoPopupAbilHandler abil = Find("abil_0").GetComponent<InfoPopupAbilHandler>();
		abil.OnPointerClick(null);
		Assert.True(Find("abilPopup").activeSelf);
		// A mouse click elsewhere closes the tooltip in the next frame, and a second click on the
		// slot reopens it with the ability's name.
		Host.SetMouse(Vector3.zero, true);
		Host.Frame();
		Assert.False(Find("abilPopup").activeSelf);
		abil.OnPointerClick(null);
		Assert.Equal(Abilities.GetName(Abilities.AbilityType.homingMissle), Find("abilPopup").GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void ZoomRescalesTheViewAndOffScreenShipsGetArrowsThatFocus()
	{
		Ready();
		// A negative scroll zooms out past 10; the camera's orthographic size follows, and the
		// viewport width is the zoom times the aspect.
		Host.SetAxis("Mouse ScrollWheel", -0.5f);
		Host.Frame();
		Assert.True(States.currentZoom > 10f);
		Assert.Equal(States.currentZoom, Camera.main.orthographicSize);
		Assert.Equal(States.currentZoom * Camera.main.aspect, States.currentViewportW, 3);
		Assert.True(falcon.PICTOGRAM.activeSelf);

		// a ship beyond the view's bottom-left corner: its arrow at the corner, pointing there
		heron.transform.position = Camera.main.transform.position + new Vector3(-3 * States.currentViewportW, -3 * States.currentViewportH, 10);
		Host.Frames(2);
		GameObject arrow = heron.shipMesh.GetComponent<MeshBehaviour>().arrow;
		Assert.True(arrow.activeSelf);
		Assert.Equal(225f, arrow.transform.localEulerAngles.z, 3);

		// IndexOf is zero-based and the command's number starts at 1, hence the +1; the arrow is
		// counted among active redArrow clones only.
		Command("click redArrow(Clone)#" + (Host.SceneRoots.Where(g => g.name == "redArrow(Clone)" && g.activeSelf).ToList().IndexOf(arrow) + 1));
		Assert.Equal((Vector2)heron.transform.position, (Vector2)Camera.main.transform.position);
		Host.Frames(2);
		Assert.False(arrow.activeSelf);
		Assert.Empty(Host.Errors);
	}
}
