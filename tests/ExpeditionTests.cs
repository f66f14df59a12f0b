/*
 * Drives the expedition screens through ExpeditionScreenManager callbacks, as button clicks would,
 * after seeding save keys and opening expeditions from the main menu. The helpers run in order:
 * Open sets esm, and Buy buys copies of the shop's first ship. WarpIn then opens warp-in for a
 * plain battle, AddFromHangar reports whether the fleet points rose, and Win starts the battle and
 * destroys every enemy. Assertions read UI texts and ExpeditionMode's money, XP and fleet.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The expedition screens of the gui scene as a player uses them: shop, hangar and rename, warp-in within the fleet
// points, the ad bonus, the stage-4 purchase gate, and the battle's results.
[Collection("game")]
public class ExpeditionTests
{
	ExpeditionScreenManager esm;

	public ExpeditionTests() { TestHost.Fresh(); }

	static PointerEventData Left() { return new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left }; }

	/// <summary>
	/// Collects active components in scene-root order; First takes element 0 and throws when the
	/// array is empty.
	/// </summary>
	static T[] Units<T>() where T : Component { return Host.SceneRoots.SelectMany(r => r.GetComponentsInChildren<T>()).Where(c => c.gameObject.activeInHierarchy).ToArray(); }

	static T First<T>() where T : Component { return Units<T>()[0]; }

	void Open(int stage = 0)
	{
		CloudSavedGames.getInstance().SetInt("expeditions_currentStage", stage);
		CloudSavedGames.getInstance().SetInt("expeditions_new", 1);
		TestHost.Load("gui");
		TestHost.Find<MainMenuController>().GoToExpeditionsGameMode();
		Host.Wait(2);
		esm = ExpeditionScreenManager.Instance;
	}

	void Buy(int n)
	{
		esm.HangarButtonCallback();
		First<ExpeditionShipForSaleAdapter>().Click(Left());
		// Buys one copy per call, with a frame between calls; at 6000 a ship, Buy(2) takes the
		// money from 60000 to 48000.
		for (int i = 0; i < n; i++) { esm.BuySellButtonCallback(); Host.Frame(); }
	}

	// the first battle of the stage without battle conditions (they may change the fleet points)
	void WarpIn()
	{
		esm.BackButtonCallback();
		// The set-up index doubles as the toggle index; FindIndex gives -1 when no battle
		// qualifies, and the toggle lookup then throws.
		int b = ExpeditionMode.Instance.CurrentStage.BattleSetup.FindIndex(st => st.PerksCount == 0 && !st.IsGrind);
		esm.BattleTogglesGroup.GetComponentsInChildren<Toggle>()[b].isOn = true;
		esm.WarpinButtonCallback();
		Host.Frame();
	}

	// warps the fleet in, runs a turn, and the fleet sets the enemies on fire (a kill credited to the firing ship);
	// damaged, every ship has lost half its HP
	void Win(bool damaged = false)
	{
		esm.WARPIN_BattleButtonCallback();
		Host.Wait(2);
		GameStorage gs = GameStorage.getInstance();
		gs.launchStep();
		Host.Wait(3.5f);
		// Only when damaged does each friendly ship take half its current HP from enemy 0; ToArray
		// copies the list so the loop is unaffected if an attack changes it.
		foreach (FriendlySpaceship f in damaged ? gs.friendlyShips.ToArray() : new FriendlySpaceship[0])
			f.Attacked(f.getHP() / 2, gs.enemyShips[0].gameObject, KillType.BY_GUN);
		foreach (EnemySpaceship e in gs.enemyShips.ToArray())
			e.Attacked(100000, gs.friendlyShips[0].gameObject, KillType.BY_FIRE);
		Host.Wait(2);
		Assert.True(States.winloseResult > 0);
	}

	bool AddFromHangar()
	{
		int fp = esm.CurrentFP;
		First<ExpeditionWarpInHangarShip>().Click(Left());
		esm.WARPIN_AddRemoveButtonCallback();
		Host.Frame();
		// Returns true only when the fleet points rose, so a refused add returns false.
		return esm.CurrentFP > fp;
	}

	[Fact]
	public void ShopBuysSellsAndKeepsARename()
	{
		Open();
		Assert.Equal("60000", esm.MoneyText.text);
		Buy(2);
		Assert.Equal("48000", esm.MoneyText.text);
		Assert.Equal(2, ExpeditionMode.Instance.PlayersFleetList.Count);
		First<ExpeditionHangarShipAdapter>().Click(Left());
		Assert.Equal(ExpeditionMode.Instance.PlayersFleetList[0].ShipName, esm.NameInputScript.FieldText);  // a generated name
		Assert.NotEqual("", esm.NameInputScript.FieldText);
		esm.OnChangeName("Nova");
		Units<ExpeditionHangarShipAdapter>()[1].Click(Left());
		esm.BuySellButtonCallback();
		// Selling the second ship refunds half its price: 48000 + 3000 = 51000.
		Assert.Equal("51000", esm.MoneyText.text);
		// Once the private static instance is cleared, the next read of Instance builds a new
		// ExpeditionMode, so the name and the single ship must come from saved state.
		typeof(ExpeditionMode).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);  // a restart
		Assert.Equal("Nova", ExpeditionMode.Instance.PlayersFleetList.Single().ShipName);
	}

	[Fact]
	public void WarpInTakesShipsUpToTheFleetPoints()
	{
		Open();
		Buy(6);
		WarpIn();
		// Each ship costs 5 points, so five adds reach 25 of 25 and the sixth is refused.
		for (int i = 0; i < 5; i++) Assert.True(AddFromHangar());
		Assert.False(AddFromHangar());
		Assert.Equal("Fleet points: 25 / 25", esm.WARPIN_FPLabel.text);
		Assert.True(esm.WARPIN_BattleButton.activeSelf);
	}

	[Fact]
	public void ResultsPayCreditsAndXPAndTheStageAdvances()
	{
		Open();
		Buy(5);
		WarpIn();
		for (int i = 0; i < 5; i++) AddFromHangar();
		Win();
		ExpeditionWinLose w = ExpeditionWinLose.Instance;
		Assert.True(w.Panel.activeSelf);
		int credits = ExpeditionBattleStatistics.CreditsEarnedDestroy / 2 - GameStorage.getInstance().CalculateExpeditionRepair();
		Assert.Equal("Total: <color=lightblue>" + credits + "</color>", w.CrTotal.text);
		// 30000 is the 60000 start less five ships at 6000 each.
		Assert.Equal(30000 + credits, ExpeditionMode.Instance.CurrentMoney);
		Assert.True(ExpeditionMode.Instance.CurrentXP > 0);
		Assert.Equal(ExpeditionBattleStatistics.ExpEarned / 2, ExpeditionMode.Instance.CurrentXP);
		Assert.Equal(GameStorage.getInstance().friendlyShips.Count, ExpeditionMode.Instance.PlayersFleetList.Count);
		w.ResultsNextCallback();
		Host.Wait(2);
		Assert.True(ExpeditionScreenManager.Instance.Panel.activeSelf);
		Assert.False(MainMenuStarter.getInstance().mainMenu.activeSelf);
		// Stage index 0 has advanced to index 1, which is shown one-based as Stage #2.
		Assert.Equal("Stage #2", ExpeditionScreenManager.Instance.StageText.text);
	}

	[Fact]
	public void BackFromABattleFromStageFourOnTheExpeditionsPanelOpensUnpaid()
	{
		CloudSavedGames.getInstance().SetInt("expeditions_currentStage", 4);
		CloudSavedGames.getInstance().SetInt("expeditions_new", 1);
		// Set before the scene loads, so gui opens straight onto the expedition main screen at
		// stage index 4 with no purchase made.
		States.BackToExpedition = true;
		TestHost.Load("gui");
		Assert.True(ExpeditionScreenManager.Instance.Panel.activeSelf);
		Assert.False(MainMenuStarter.getInstance().mainMenu.activeSelf);
		Assert.Equal(ExpeditionCurrentScreen.MAIN, ExpeditionScreenManager.CurrentScreen);
	}

	[Fact]
	public void AdsRaiseTheFleetPointsByAFifthAndDoubleTheXPWithTheRepairChargedOnce()
	{
		IronSource.Agent.init("test");
		CloudSavedGames.getInstance().SetInt("expeditions_stage0_haveSetup", 1);   // battle 1: one enemy corvette
		CloudSavedGames.getInstance().SetInt("expeditions_fleet_stage0_0_0", (int)Templates.PlaneTemplates.EnemyCorvette);
		Open();
		Buy(6);
		WarpIn();
		while (AddFromHangar()) { }
		// The ad raises 25 points to 30, a fifth more, which makes room for a sixth 5-point ship.
		GameObject.Find("FP_AD_Container(Clone)").transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
		Host.Frame();
		Assert.Equal("Fleet points: 25 / 30", esm.WARPIN_FPLabel.text);
		Assert.True(AddFromHangar());
		int credits = ExpeditionMode.Instance.CurrentMoney;
		Win(true);
		int xp = ExpeditionMode.Instance.CurrentXP;
		int total = ExpeditionBattleStatistics.CreditsEarnedDestroy / 2 - GameStorage.getInstance().CalculateExpeditionRepair();
		// Six ships at half HP cost more to repair than half the destroy credits earn, so the
		// total is negative and is deducted from the money.
		Assert.True(total < 0);
		Assert.Equal(credits + total, ExpeditionMode.Instance.CurrentMoney);
		Assert.True(ExpeditionWinLose.Instance.AdsContainer.activeSelf);
		ExpeditionWinLose.Instance.ShowVideo();
		Assert.StartsWith("Total x2", ExpeditionWinLose.Instance.ExpTotal.text);
		// When the doubled XP reaches a rank, the rank's XP is taken off CurrentXP and is added
		// back here: with xp 300 doubled to 600 and a 500-XP rank, CurrentXP is 100.
		Assert.Equal(2 * xp, ExpeditionMode.Instance.CurrentXP + (ExpeditionMode.Instance.CurrentRankID > 0 ? ExpeditionMode.Instance.CurrentRank.XP : 0));
		Assert.Equal(credits + total, ExpeditionMode.Instance.CurrentMoney);   // the repair is charged once
	}

	[Fact]
	public void AddLeavesTheSlotsAboveTheRankEmpty()
	{
		CloudSavedGames.getInstance().SetInt("expeditions_rank", 1);   // 40 points, slots 1-7
		Open();
		Buy(8);
		WarpIn();
		for (int i = 0; i < 7; i++) Assert.True(AddFromHangar());
		// Seven ships use 35 of 40 points; the eighth add is refused although 5 points remain,
		// leaving WARPIN_Slots[7], the eighth slot, free.
		Assert.False(AddFromHangar());
		Assert.Equal("Fleet points: 35 / 40", esm.WARPIN_FPLabel.text);
		Assert.True(esm.WARPIN_Slots[7].IsFree);
	}

	[Fact]
	public void StageFourWarpInNeedsTheExpansion()
	{
		FieldInfo store = typeof(IAP.InAppManager).GetField("m_StoreController", BindingFlags.Static | BindingFlags.NonPublic);
		// With the store controller cleared, warp-in at stage index 3 is held back by the purchase
		// panel; the finally block clears it again so later tests start the same way.
		store.SetValue(null, null);
		try
		{
			Open(3);
			Buy(1);
			WarpIn();
			Assert.True(MainMenuStarter.getInstance().purchase_expeditions_panel.activeSelf);
			Assert.False(esm.WarpInScreen.activeSelf);
			// Without an approver this purchase does not complete and warp-in stays closed; with
			// an approver that returns true, the same call closes the panel and opens warp-in.
			TestHost.Find<InAppCallbacks>().BuyExpeditionsExpansionPack();
			Assert.False(esm.WarpInScreen.activeSelf);
			UnityPurchasing.PurchaseApprover = p => true;
			TestHost.Find<InAppCallbacks>().BuyExpeditionsExpansionPack();
			Assert.False(MainMenuStarter.getInstance().purchase_expeditions_panel.activeSelf);
			Assert.True(esm.WarpInScreen.activeSelf);
		}
		finally { store.SetValue(null, null); }
	}
}
