/*
 * Open makes a fresh player with tutorialComplete 0, starts campaign mission 1 or a skirmish, and
 * waits for the tutorial scene to load in place of the battle. Its dialog must be hidden at 2.5 s
 * and shown by 3.1 s. The tests then press buttons by name with Click and drive the map through
 * HostCommands, reading States.tutorialStep after each move.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tutorial battle as a fresh player's first battle start opens it: the dialog, the ten steps with the game-side
// triggers, finish and Skip, and the way back to the campaign or the skirmish lobby.
[Collection("game")]
public class TutorialTests
{
	static void Click(string name)
	{
		// Takes the first active button with that GameObject name and runs a frame so the effects
		// of its handler show; throws when no button matches.
		Host.SceneRoots.SelectMany(r => r.GetComponentsInChildren<Button>(true)).First(b => b.name == name && b.gameObject.activeInHierarchy).onClick.Invoke();
		Host.Frame();
	}

	static TutorialController Open(bool campaign)
	{
		TestHost.Fresh();
		// Overrides the tutorialComplete of 1 that Fresh writes.
		CloudSavedGames.getInstance().SetInt("tutorialComplete", 0);
		TestHost.Load("gui");
		MainMenuController mmc = TestHost.Find<MainMenuController>();
		if (campaign)
		{
			mmc.GoToCampaignsFromMain();
			Host.Wait(1f);
			MainMenuStarter.getInstance().selectLevel(0);
			TestHost.Find<HelpMenuController>().loadLevel();
			Host.Frame();
			FleetManager.Instance.AddShip(0);
			FleetManager.Instance.StartButClick();
		}
		else
		{
			mmc.GoToSkirmishFromMain();
			Host.Wait(1f);
			mmc.GoToBattleFromSkirmish();
		}
		// Allows up to 300 frames for the scene change, then two more so the tutorial scene has
		// started.
		for (int i = 0; i < 300 && Host.CurrentScene != "tutorial"; i++)
			Host.Frame();
		Host.Frames(2);
		Assert.Equal("tutorial", Host.CurrentScene);
		Assert.True(States.inTutorial);
		Host.Wait(2.5f);
		Assert.False(TestHost.Find<Tutorial>().tutorialDialog.activeSelf);
		Host.Wait(0.6f);
		Assert.True(TestHost.Find<Tutorial>().tutorialDialog.activeSelf);
		return TutorialController.getInstance();
	}

	[Fact]
	public void TheTenStepsLeadToTheMenu()
	{
		TutorialController tc = Open(true);
		FriendlySpaceship ally = GameStorage.getInstance().getFriendly(0);
		Click("ok");
		Click("next");                                         // step 1's Next, before the 1 s auto-advance
		Host.Wait(1.1f);
		Assert.Equal(2, States.tutorialStep);
		ally.onAbilitySwitched(1);                             // not the step's move
		Assert.False(tc.step2LayerNextBut.activeSelf);
		ally.onAbilitySwitched(1);
		HostCommands.Execute("drag attack_icon -5,3", System.IO.TextWriter.Null);
		// The drag sets the ally's planned point to -5,3, within 0.01.
		Assert.True(Vector2.Distance(new Vector2(-5, 3), ally.PlannedPoint) < 0.01f);
		Click("next");
		Assert.Equal(3, States.tutorialStep);
		// At step 3 the ally mesh is back at sorting order 0.
		Assert.Equal(0, tc.allyShipMesh.GetComponent<Renderer>().sortingOrder);
		HostCommands.Execute("drag attack_icon -4,-2", System.IO.TextWriter.Null);
		// A second drag advances the step by itself, with no Next press.
		Assert.Equal(4, States.tutorialStep);
		HostCommands.Execute("click abil_icon", System.IO.TextWriter.Null);
		Assert.Equal(214, States.tutorialStep);
		Assert.Equal(Abilities.AbilityType.homingMissle, ally.ActiveAbility);
		Click("next");
		Assert.Equal(5, States.tutorialStep);
		Click("turnBut");
		Assert.False(tc.step5Layer.activeSelf);
		Host.Wait(3.1f);
		// The turn hides the step-5 layer, and after about 3 s step 6 begins.
		Assert.Equal(6, States.tutorialStep);
		HostCommands.Execute("click tap_area", System.IO.TextWriter.Null);
		Click("next");
		HostCommands.Execute("click tap_area#2", System.IO.TextWriter.Null);
		Click("next");
		Assert.Equal(8, States.tutorialStep);
		Click("next");
		Click("rightArrowBut");
		Click("next");
		Assert.Equal(10, States.tutorialStep);
		Click("next");
		Assert.True(tc.finishDialog.activeSelf);
		Click("no");                                           // play on: every control works again
		Assert.True(tc.zalp.GetComponent<Button>().interactable);
		// Once the finish dialog is reopened, Yes saves the tutorial as done, clears inTutorial
		// and returns to gui.
		tc.openFinishDialog();
		Click("yes");
		Host.Frames(2);
		Assert.Equal("gui", Host.CurrentScene);
		Assert.Equal(1, CloudSavedGames.getInstance().GetInt("tutorialComplete", 0));
		Assert.False(States.inTutorial);
		Assert.True(MainMenuStarter.getInstance().missionsMenu.activeInHierarchy);   // back to the mission's campaign
	}

	[Fact]
	public void SkipLeavesTheBattleToThePlayer()
	{
		Open(false);
		// Skip closes the dialog without pausing; Space then runs the world, and the step counter
		// stays at 0.
		Click("skip");
		Assert.False(TestHost.Find<Tutorial>().tutorialDialog.activeSelf);
		Assert.False(States.inPauseMenu);
		Host.PressKey(KeyCode.Space);
		Host.Frame();
		Assert.True(States.WorldRunning);
		Host.Wait(3.1f);
		Assert.Equal(0, States.tutorialStep);
		TutorialController.getInstance().openFinishDialog();
		Click("yes");
		Host.Frames(2);
		Assert.True(SkirmishController.instance.skirmishPanel.activeInHierarchy);   // back to the skirmish lobby
	}
}
