/*
 * Each test builds its own fresh game through FleetScreen or Lobby, which call TestHost.Fresh and
 * seed saved stars before loading gui. Campaign tests drive FleetManager, start the mission and
 * inspect the battle scene's ships. Lobby tests read the rank texts and unlocked ships, then start
 * the skirmish or dogfight battle and check its mode and fleets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Campaign fleet set-up and the rank a won mission raises, the skirmish and dogfight lobbies, and the battles they
// load, through scene "gui".
[Collection("game")]
public class LobbyTests
{
	static T[] All<T>() where T : Component
	{
		// Looks only at each scene root itself, not at its children, so the ships counted must be
		// root objects.
		return Host.SceneRoots.Select(r => r.GetComponent<T>()).Where(c => c != null).ToArray();
	}

	// the menu up to the fleet screen of a mission (an index into the campaign's levels)
	static FleetManager FleetScreen(int campaign, int mission)
	{
		TestHost.Fresh();
		CloudSavedGames.getInstance().SetInt("mission" + Templates.getInstance().campaignsList[campaign].levels[0] + "Stars", 3);
		TestHost.Load("gui");
		TestHost.Find<MainMenuController>().GoToCampaignsFromMain();
		Host.Wait(1f);
		// Campaign 0 is shown by default; any other campaign is opened by clicking the campaigns
		// menu child at the same index.
		if (campaign != 0)
			MainMenuStarter.getInstance().campaignsMenu.transform.GetChild(campaign).GetComponent<Button>().onClick.Invoke();
		// Selects the mission by index and loads its fleet screen, then reads
		// FleetManager.Instance after one frame.
		MainMenuStarter.getInstance().selectLevel(mission);
		TestHost.Find<HelpMenuController>().loadLevel();
		Host.Frame();
		return FleetManager.Instance;
	}

	static void Lobby(string lobby, int stars, bool dogfight)
	{
		TestHost.Fresh();
		CloudSavedGames.getInstance().SetInt(lobby, stars);
		TestHost.Load("gui");
		MainMenuController mmc = TestHost.Find<MainMenuController>();
		mmc.GoToSkirmishFromMain();
		Host.Wait(1f);
		// Scrolls the lobby to its far right for the dogfight lobby or its far left for skirmish,
		// before the battle is started.
		MainMenuStarter.getInstance().scrollbar.GetComponent<ScrollRect>().horizontalNormalizedPosition = dogfight ? 1f : 0f;
	}

	[Fact]
	public void CampaignFleetWithinPointsStartsTheMission()
	{
		FleetManager fm = FleetScreen(0, 1);   // mission 2: 3 slots, 18 points, corvette 5, frigate 8
		fm.AddShip(1);
		Assert.Equal("Fleet points: 8 / 18", fm.FleetPoints.text);
		fm.AddShip(1);
		fm.AddShip(0);                          // 21 > 18: refused
		Assert.Equal("Fleet points: 16 / 18", fm.FleetPoints.text);
		// The two frigates fill two of the three slots.
		Assert.Equal("(2 / 3)", fm.SelectedShipsCount.text);
		fm.StartButClick();
		Host.Wait(2f);

		Assert.Equal("battle", Host.CurrentScene);
		FriendlySpaceship[] friends = All<FriendlySpaceship>();
		Assert.Equal(new[] { Templates.PlaneTemplates.AllyFrigate, Templates.PlaneTemplates.AllyFrigate }, friends.Select(f => f.planeTemplateId));
		EnemySpaceship[] enemies = All<EnemySpaceship>();
		// Mission index 1 is level 2 here, and the enemies must appear in the order of the level's
		// enemy_ships list.
		Assert.Equal(Templates.getInstance().getLevel(2).enemy_ships, enemies.Select(e => (int)e.planeTemplateId).ToArray());
		// the enemies face the friendly fleet, out of gun range but within sight
		Vector3 c = friends.Aggregate(Vector3.zero, (s, f) => s + f.transform.position) / friends.Length;
		foreach (EnemySpaceship e in enemies)
		{
			Vector3 to = c - e.transform.position;
			Assert.InRange(to.magnitude, 16f, 40f);
			// Each enemy's local -Y axis must point within about 37 degrees of the fleet centre,
			// since acos(0.8) is about 36.9 degrees.
			Assert.True(Vector3.Dot((e.transform.rotation * new Vector3(0, -1, 0)).normalized, to.normalized) > 0.8f);
		}
	}

	static PointerEventData Pointer(PointerEventData.InputButton b) { return new PointerEventData(EventSystem.current) { button = b }; }

	[Fact]
	public void ShipsAreAddedAndRemovedByButtonAndByRightClick()
	{
		FleetManager fm = FleetScreen(0, 0);   // mission 1: 3 slots, 15 points, corvette 5
		AvailableShipHandler card = fm.AvailableShipsContent.GetComponentInChildren<AvailableShipHandler>();
		Assert.False(fm.AddRemoveButton.activeSelf);
		card.Click(Pointer(PointerEventData.InputButton.Left));
		Assert.True(fm.SelYes.activeSelf);
		Assert.Equal("Add", fm.AddRemoveButtonText.text);
		// Two presses add the selected card's ship twice.
		fm.AddRemoveButton.GetComponent<Button>().onClick.Invoke();
		fm.AddRemoveButton.GetComponent<Button>().onClick.Invoke();
		Assert.Equal("(2 / 3)", fm.SelectedShipsCount.text);

		// Selecting a slot turns the button into Remove; once that ship is removed nothing is
		// selected and the button hides.
		fm.SelectedShipsContent.GetComponentInChildren<ShipSlotHandler>().Click(Pointer(PointerEventData.InputButton.Left));
		Assert.Equal("Remove", fm.AddRemoveButtonText.text);
		fm.AddRemoveButton.GetComponent<Button>().onClick.Invoke();
		Assert.Equal("(1 / 3)", fm.SelectedShipsCount.text);
		Assert.False(fm.AddRemoveButton.activeSelf);

		// A right-click on the card adds its ship without using the button.
		card.Click(Pointer(PointerEventData.InputButton.Right));
		Assert.Equal("(2 / 3)", fm.SelectedShipsCount.text);
	}

	[Fact]
	public void AdRaisesFleetPointsByAFifth()
	{
		FleetManager fm = FleetScreen(0, 1);
		// Matches direct children by name prefix, because the instantiated container carries
		// Unity's (Clone) suffix.
		GameObject ad = fm.ManageFleetPanel.transform.Cast<Transform>().First(t => t.name.StartsWith("FP_AD_Container")).gameObject;
		Assert.True(ad.activeSelf);
		ad.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
		// 18 points raised by a fifth is 21.6, which is shown as 22.
		Assert.Equal("Fleet points: 0 / 22", fm.FleetPoints.text);
		Assert.False(ad.activeSelf);
	}

	[Fact]
	public void FirstWinOfAMissionRaisesTheCampaignRankOnTheFleetScreen()
	{
		TestHost.Fresh();
		CloudSavedGames.getInstance().SetInt("mission1Stars", 3);
		TestHost.Load("gui");
		for (int win = 0; win < 2; win++)
		{
			TestHost.Find<MainMenuController>().GoToCampaignsFromMain();
			Host.Wait(1f);
			MainMenuStarter.getInstance().selectLevel(1);
			TestHost.Find<HelpMenuController>().loadLevel();
			Host.Frame();
			// The rank is read before each win: Cadet before the first win, Ensign after it.
			Assert.Equal(win == 0 ? "Cadet" : "Ensign", FleetManager.Instance.RankText.text);   // campaign 0 starts at rank 0
			FleetManager.Instance.AddShip(1);
			FleetManager.Instance.StartButClick();
			Host.Wait(4f);
			// Destroys every enemy directly; ToArray copies the list in case destruction changes
			// it.
			foreach (EnemySpaceship e in GameStorage.getInstance().enemyShips.ToArray())
				e.Destroyed();
			Host.Wait(2f);
			Assert.Equal("gui", Host.CurrentScene);
		}
		// Only the first win of mission 1 raised the saved rank, to 1.
		Assert.Equal(1, CloudSavedGames.getInstance().GetInt("rank0Campaign", -1));   // a second win of the mission: no rise
	}

	[Fact]
	public void SkirmishLobbyShowsRankAndStartsItsBattle()
	{
		Lobby("skirmishStars", 31, false);     // rank 2 (30), next at 60
		Assert.Equal("<color=\"cyan\">Lieutenant Junior Grade</color>", SkirmishController.instance.rankName.GetComponent<Text>().text);
		// 31 stars are 1 past the rank-2 threshold of 30, out of the 30 stars between it and the
		// next threshold at 60.
		Assert.Equal("1 / 30", SkirmishController.instance.progress_bar_text.GetComponent<Text>().text);
		SkirmishAvailableShipController[] cards = SkirmishController.instance.availableShipsContainer.GetComponentsInChildren<SkirmishAvailableShipController>();
		Assert.Equal(5, cards.Count(s => s.AvailableStatus == ShipAvailableStatus.Available));
		TestHost.Find<MainMenuController>().GoToBattleFromSkirmish();
		Host.Wait(3f);

		Assert.Equal("battle", Host.CurrentScene);
		Assert.Equal(BattleMode.SKIRMISH_MODE, States.battleMode);
		Assert.Equal(5, All<FriendlySpaceship>().Length);
		// Paired in root order, each enemy's template id is its friend's id plus 5.
		Assert.Equal(All<FriendlySpaceship>().Select(f => (int)f.planeTemplateId + 5), All<EnemySpaceship>().Select(e => (int)e.planeTemplateId));
	}

	[Fact]
	public void DogfightLobbyShowsRankAndStartsItsBattle()
	{
		Lobby("dogfightSkirmishStars", 70, true);   // rank 2: three fighters unlocked
		DogfightSkirmishController d = DogfightSkirmishController.instance;
		Assert.Equal("0 / 40", d.progress_bar_text.GetComponent<Text>().text);
		// The text has one line per unlocked fighter.
		Assert.Equal(3, d.availableShipsText.GetComponent<Text>().text.Split('\n').Length);
		TestHost.Find<MainMenuController>().GoToBattleFromSkirmish();
		Host.Wait(3f);

		Assert.Equal(BattleMode.SKIRMISH_DOGFIGHT_MODE, States.battleMode);
		Assert.Equal(6, All<FriendlySpaceship>().Length);
		Assert.Equal(6, All<EnemySpaceship>().Length);
	}

	[Fact]
	public void TopRanksCountStarsBeyondTheLastThreshold()
	{
		Lobby("skirmishStars", 540, false);
		Assert.Equal(12, States.skirmCurRankId);
		// Past the last rank the bar shows a plain count rather than a fraction: 540 stars give
		// 10.
		Assert.Equal("10", SkirmishController.instance.progress_bar_text.GetComponent<Text>().text);
		Assert.All(SkirmishController.instance.availableShipsContainer.GetComponentsInChildren<SkirmishAvailableShipController>(), s => Assert.Equal(ShipAvailableStatus.Available, s.AvailableStatus));

		CloudSavedGames.getInstance().SetInt("dogfightSkirmishStars", 175);
		// Stars written after gui has loaded are applied by calling enableSkirmishMode, which
		// recomputes the dogfight rank and its fighters.
		DogfightSkirmishController.enableSkirmishMode();
		Assert.Equal(4, States.dogfightSkirmCurRankId);
		Assert.Equal(5, DogfightSkirmishController.instance.availableShipsText.GetComponent<Text>().text.Split('\n').Length);
	}
}
