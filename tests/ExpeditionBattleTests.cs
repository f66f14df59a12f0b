/*
 * Seeds a saved first expedition stage whose battles 0 to 3 each hold one enemy class and two
 * perks, opens expeditions from the main menu, then buys two ships of the shop's first class and
 * warps them into battle 0. Expedition must run before Battle because it sets esm. One test checks
 * that each ship's own template has its ranges and gun damage scaled by 1.5 while the shared
 * templates stay unchanged. The other runs up to twelve turns waiting for the enemy cruiser to
 * spawn an EcmExplosion child.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Expedition battles: the speed and damage perks of a battle's set-up, and the enemy AI's ECM.
[Collection("game")]
public class ExpeditionBattleTests
{
	ExpeditionScreenManager esm;

	public ExpeditionBattleTests() { TestHost.Fresh(); }

	/// <summary>
	/// Returns the first component of type T that is active in the hierarchy, searching every scene
	/// root; First throws when there is none, so the test fails at that point.
	/// </summary>
	static T First<T>() where T : Component
	{
		return Host.SceneRoots.SelectMany(r => r.GetComponentsInChildren<T>()).First(c => c.gameObject.activeInHierarchy);
	}

	// a saved first stage whose battles each have one enemy of the class and the perks, opened from the menu
	void Expedition(int enemy, ExpeditionStorage.PerksIDs perk0, ExpeditionStorage.PerksIDs perk1)
	{
		CloudSavedGames save = CloudSavedGames.getInstance();
		save.SetInt("expeditions_stage0_haveSetup", 1);
		// Every battle gets the same set-up; for b = 2 the keys are expeditions_fleet_stage0_2_0,
		// expeditions_battlePerks_stage0_2_0 and expeditions_battlePerks_stage0_2_1.
		for (int b = 0; b < 4; b++)
		{
			save.SetInt("expeditions_fleet_stage0_" + b + "_0", enemy);
			save.SetInt("expeditions_battlePerks_stage0_" + b + "_0", (int)perk0);
			save.SetInt("expeditions_battlePerks_stage0_" + b + "_1", (int)perk1);
		}
		save.SetInt("expeditions_new", 1);
		TestHost.Load("gui");
		TestHost.Find<MainMenuController>().GoToExpeditionsGameMode();
		Host.Wait(2);
		esm = ExpeditionScreenManager.Instance;
		esm.BattleTogglesGroup.GetComponentsInChildren<Toggle>()[0].isOn = true;
	}

	// two ships of the shop's first class bought and warped into the first battle
	void Battle()
	{
		PointerEventData left = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
		esm.HangarButtonCallback();
		First<ExpeditionShipForSaleAdapter>().Click(left);
		esm.BuySellButtonCallback();
		esm.BuySellButtonCallback();
		esm.BackButtonCallback();
		esm.BattleTogglesGroup.GetComponentsInChildren<Toggle>()[0].isOn = true;
		esm.WarpinButtonCallback();
		Host.Frame();
		for (int i = 0; i < 2; i++)
		{
			First<ExpeditionWarpInHangarShip>().Click(left);
			esm.WARPIN_AddRemoveButtonCallback();
			Host.Frame();
		}
		esm.WARPIN_BattleButtonCallback();
		Host.Wait(5);
		Assert.False(States.prewarpInWork);
	}

	[Fact]
	public void SpeedAndDamagePerksBoostEveryShipOnce()
	{
		Expedition((int)Templates.PlaneTemplates.EnemyCorvette, ExpeditionStorage.PerksIDs.SHIP_SPEED_BOOST, ExpeditionStorage.PerksIDs.SHIP_DAMAGE_BOOST);
		// Snapshots damageMin of gun templates 0 to 8 before the battle applies the perks; a gun
		// id of 9 or more would throw when dmg is indexed below.
		int[] dmg = Enumerable.Range(0, 9).Select(i => Templates.getInstance().getGunTemplate(i).damageMin).ToArray();
		Battle();
		GameStorage gs = GameStorage.getInstance();
		Assert.Equal(2, gs.friendlyShips.Count);
		foreach ((Templates.PlaneTemplates id, Templates.PlaneTemplate t) in gs.friendlyShips.Select(f => (f.planeTemplateId, f.getPlaneTemplate()))
			.Concat(gs.enemyShips.Select(e => (e.planeTemplateId, e.getPlaneTemplate()))))
		{
			Assert.Equal(Templates.getInstance().getPlaneTemplate(id).maxRange * 1.5f, t.maxRange, 3);
			Assert.Equal(Templates.getInstance().getPlaneTemplate(id).minRange * 1.5f, t.minRange, 3);
			foreach (Templates.GunOnShuttle g in t.guns)
			{
				Assert.Equal(dmg[g.gunId], Templates.getInstance().getGunTemplate(g.gunId).damageMin);   // the shared template kept
				// Mathf.RoundToInt rounds halves to even: a damageMin of 7 gives 10.5 and expects
				// 10, while 5 gives 7.5 and expects 8.
				Assert.Equal(Mathf.RoundToInt(dmg[g.gunId] * 1.5f), g.gunTempl.damageMin);
			}
		}
	}

	[Fact]
	public void ExpeditionEnemyCruiserUsesItsEcm()
	{
		Expedition((int)Templates.PlaneTemplates.EnemyCruiser, ExpeditionStorage.PerksIDs.NONE, ExpeditionStorage.PerksIDs.NONE);
		Battle();
		GameStorage gs = GameStorage.getInstance();
		EnemySpaceship cruiser = gs.getEnemy(0);
		bool ecm = false;
		// Stops after twelve turns, at the first ECM effect, or when no friendly ship is left; in
		// the last two cases without an effect the assertion fails.
		for (int turn = 0; turn < 12 && !ecm && gs.friendlyShips.Count > 0; turn++)
		{
			gs.launchStep();
			for (int i = 0; i < 160 && !ecm; i++)
			{
				Host.Frame();
				ecm = cruiser.GetComponentsInChildren<Transform>().Any(t => t.name.StartsWith("EcmExplosion"));
			}
			Host.Wait(3.1f);
		}
		Assert.True(ecm);
	}
}
