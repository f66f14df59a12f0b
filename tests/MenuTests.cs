/*
 * Each test builds a fresh gui scene with Menu, then calls the MainMenuController and
 * HelpMenuController handlers directly rather than clicking, waiting about a second where panels
 * switch. Assertions check which panels are active and what the settings, States fields and saved
 * ints hold afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu scene as the host composes it: navigation, settings, the mission list and its cheat, tooltips.
[Collection("game")]
public class MenuTests
{
	static MainMenuStarter Menu()
	{
		TestHost.Fresh();
		TestHost.Load("gui");
		return MainMenuStarter.getInstance();
	}

	static T Control<T>(string name) where T : Component
	{
		// Matches by object name among all children of the settings panel, inactive ones included;
		// First throws when the name is absent.
		return SettingsController.panel.GetComponentsInChildren<T>(true).First(c => c.name == name);
	}

	[Fact]
	public void HelpCreditsAndExitOpenAndClose()
	{
		MainMenuStarter m = Menu();
		MainMenuController mmc = TestHost.Find<MainMenuController>();
		mmc.GoToHelpFromMain();
		Host.Wait(1f);
		Assert.True(m.helpMenu.activeSelf);
		Assert.False(m.mainMenu.activeSelf);
		mmc.GoToCreditsFromHelp();
		Host.Wait(1f);
		Assert.True(m.creditsPanel.activeSelf);
		Assert.False(m.helpMenu.activeSelf);
		mmc.GoToHelpFromCredits();
		// Two steps back, with a single wait after both.
		mmc.GoToMainFromHelp();
		Host.Wait(1f);
		Assert.True(m.mainMenu.activeSelf);
		Assert.False(m.helpMenu.activeSelf);
		mmc.GoToExit();
		Assert.True(m.exitLayer.activeSelf);
		mmc.NoExit();
		Assert.False(m.exitLayer.activeSelf);
	}

	[Fact]
	public void SettingsAreSavedAndShownAfterARestart()
	{
		Menu();
		MainMenuController mmc = TestHost.Find<MainMenuController>();
		mmc.GlitchEffectValueChanged(false);
		mmc.ZoomSensitivitySliderChanged(0.8f);
		mmc.ResolutionChangeNext();

		// The scene is loaded again without TestHost.Fresh, and the new settings panel has to show
		// the changed values; renderStars, which was left untouched, stays on.
		TestHost.Load("gui");
		TestHost.Find<MainMenuController>().ShowSettings();
		Host.Wait(1f);
		Assert.True(SettingsController.panel.activeSelf);
		Assert.False(Control<Toggle>("glitchEnabled").isOn);
		Assert.True(Control<Toggle>("renderStars").isOn);
		Assert.Equal(0.8f, Control<Slider>("zoomSensitivity").value);
		// One step through the resolution list from the start gives 1366 x 768.
		Assert.Equal("1366 x 768", SettingsController.resolutionText.text);
	}

	[Fact]
	public void ResolutionAndMusicVolumeReachTheScreenAndTheMusic()
	{
		Menu();
		MainMenuController mmc = TestHost.Find<MainMenuController>();
		mmc.ResolutionChangeNext();
		mmc.OnWindowedClick(null);
		mmc.MusicSliderChanged(0.3f);
		// A frame passes before Screen shows the new resolution and window mode.
		Host.Frame();
		Assert.Equal(1366, Screen.width);
		Assert.Equal(768, Screen.height);
		Assert.False(Screen.fullScreen);
		Assert.Equal(0.3f, States.audioSurvivour.GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void AllEnableCheatUnlocksTheMissions()
	{
		MainMenuStarter m = Menu();
		MainMenuController mmc = TestHost.Find<MainMenuController>();
		mmc.GoToCampaignsFromMain();
		Host.Wait(1f);
		Button[] missions = m.main_missionScrollview.GetComponentsInChildren<Button>();
		Assert.False(missions[1].interactable);
		m.selectLevel(1);
		// A locked mission cannot be selected, so selectedLevel stays -1.
		Assert.Equal(-1, States.selectedLevel);

		TestHost.Find<HelpMenuController>().ALL_ENABLE();
		mmc.GoToMainFromCampaigns();
		// Leaving and reopening the campaigns menu refreshes the list; the array read earlier must
		// still hold the same buttons.
		mmc.GoToCampaignsFromMain();
		Host.Wait(1f);
		Assert.True(missions[19].interactable);
		Assert.Equal("Mission 20: Last Stand  3 stars", missions[19].GetComponentInChildren<Text>().text);
		m.selectLevel(19);
		Assert.Equal(19, States.selectedLevel);
		Assert.True(m.start_but.activeSelf);
	}

	[Fact]
	public void SkirmishAddLevelClimbsTheLadderOfTheChosenMode()
	{
		Menu();
		HelpMenuController hmc = TestHost.Find<HelpMenuController>();
		hmc.skirmishAddLevel();
		hmc.skirmishAddLevel();
		States.skirmishDogfight = true;
		hmc.skirmishAddLevel();
		// States.skirmishDogfight decides which ladder a call climbs: two skirmish calls give 30
		// stars and one dogfight call gives 20.
		Assert.Equal(30, CloudSavedGames.getInstance().GetInt("skirmishStars", 0));
		Assert.Equal(20, CloudSavedGames.getInstance().GetInt("dogfightSkirmishStars", 0));
	}

	[Fact]
	public void AbilityIconShowsItsNameAndDescription()
	{
		Menu();
		TestHost.Find<MainMenuController>().GoToHelpFromMain();
		Host.Wait(1f);
		HelpMenuAbilHelper icon = TestHost.Find<HelpMenuAbilHelper>();
		AbilPopupManager popup = AbilPopupManager.Instance;
		icon.AbilPointerEnter();
		Assert.True(popup.popup.activeSelf);
		// The popup takes its text from the icon's ability type.
		Assert.Equal(Abilities.GetName(icon.Type), popup.name.text);
		Assert.Equal(Abilities.GetDesc(icon.Type), popup.desc.text);
		icon.AbilPointerExit();
		Assert.False(popup.popup.activeSelf);
	}
}
