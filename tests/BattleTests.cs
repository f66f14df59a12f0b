using System.Linq;
using UnityEngine;
using Xunit;

// A skirmish battle as the lobby loads it (scene "battle"): prewarp, turns, hits, kills and the end of the battle.
[Collection("game")]
public class BattleTests
{
	GameStorage gs;

	// rank 0: two corvettes and a frigate a side, the enemies warped in
	public BattleTests()
	{
		TestHost.Fresh();
		gs = GameStorage.getInstance();
		gs.loadSkirmish(true);
		Host.Frames(2);
		Assert.True(States.prewarpInWork);
		Host.Wait(3);
		Assert.False(States.prewarpInWork);
		Assert.Equal(3, gs.friendlyShips.Count);
		Assert.Equal(3, gs.enemyShips.Count);
	}

	static GameObject Bullet(FriendlySpaceship owner)
	{
		GameObject b = new GameObject("bullet");
		b.AddComponent<BulletContainer>().owner = owner.gameObject;
		return b;
	}

	[Fact]
	public void TurnMovesShipsAlongTheirPaths()
	{
		FriendlySpaceship f = gs.getFriendly(0);
		Vector3 plan = f.PlannedPoint;
		Vector3[] enemies = gs.enemyShips.Select(e => e.transform.position).ToArray();
		Assert.Equal(f.getPlaneTemplate().maxRange, Vector2.Distance(f.transform.position, plan), 2);   // straight ahead at full range

		gs.launchStep();
		Assert.True(States.WorldRunning);
		Host.Wait(3.1f);
		Assert.False(States.WorldRunning);
		Assert.True(Vector2.Distance(plan, f.transform.position) < 0.01f);
		for (int i = 0; i < enemies.Length; i++)
			Assert.True(Vector2.Distance(enemies[i], gs.enemyShips[i].transform.position) > 1f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HitReducesHpAndFireBurnsDuringTheTurn()
	{
		FriendlySpaceship f = gs.getFriendly(0);
		EnemySpaceship e = gs.getEnemy(0);
		f.Attacked(20, Bullet(gs.getFriendly(1)), KillType.BY_GUN, new Defects.Fire());
		Assert.Equal(f.getPlaneTemplate().hp - 20, f.getHP());
		Assert.IsType<Defects.Fire>(f.getDefect());
		e.Attacked(15, Bullet(f), KillType.BY_GUN, new Defects.DisableGuns());
		Assert.Equal(e.getPlaneTemplate().hp - 15, e.getHP());
		Assert.True(e.isDefected());

		int hp = f.getHP();
		gs.launchStep();
		Host.Wait(3.1f);
		Assert.True(f.getHP() < hp);
		Assert.Null(f.getDefect());
		Assert.False(e.isDefected());   // its shots may carry defects again
	}

	[Fact]
	public void LastEnemyDeathEndsTheBattleWithKillsCreditedAndStarsSaved()
	{
		States.achieveStarsBoost = 5;
		FriendlySpaceship shooter = gs.getFriendly(2);
		foreach (EnemySpaceship e in gs.enemyShips.ToArray())
			e.Attacked(10000, Bullet(shooter), KillType.BY_GUN);
		Assert.Equal(3, CloudSavedGames.getInstance().GetInt("processGrimReaper", 0));
		Assert.Equal(3, States.winloseResult);
		Assert.Equal(3 + 5, CloudSavedGames.getInstance().GetInt("skirmishStars", 0));
		Assert.True(States.returnToSkirmish);
		Host.Frames(1);
		Assert.Equal("gui", Host.CurrentScene);
	}

	static int Active<T>() where T : Component
	{
		return Host.SceneRoots.Count(g => g.activeSelf && g.GetComponent<T>() != null);
	}

	// bullets and missiles as the turn fires them: guns at enemies in range, the homing missile from mid-turn
	[Fact]
	public void GunsAndAHomingMissileHitTheEnemyDuringATurn()
	{
		FriendlySpaceship f = gs.getFriendly(0);
		EnemySpaceship e = gs.getEnemy(0);
		f.transform.position = e.transform.position + new Vector3(-12f, 0f, 0f);
		f.setTrajectory(e.transform.position);
		f.onAbilitySwitched(1);
		Assert.Equal(Abilities.AbilityType.homingMissle, f.ActiveAbility);
		int hp = gs.enemyShips.Sum(s => s.getHP());
		gs.launchStep();
		Host.Wait(1.55f);
		Assert.Equal(1, Active<MissleBehaviour>());
		Host.Wait(1.55f);
		Assert.Equal(0, Active<MissleBehaviour>());
		Assert.True(hp - gs.enemyShips.Sum(s => s.getHP()) > MissleBehaviour.damages[(int)MissleType.ROCKET]);   // and bullets
		Assert.Empty(Host.Errors);
	}

	// the frigate lays mines along its path; a mine waits through the turns for an enemy to come near
	[Fact]
	public void MinesLaidInATurnWaitForAnEnemyToComeNear()
	{
		FriendlySpaceship frigate = gs.friendlyShips.First(s => s.planeTemplateId == Templates.PlaneTemplates.AllyFrigate);
		frigate.onAbilitySwitched(1);
		Assert.Equal(Abilities.AbilityType.mines, frigate.ActiveAbility);
		gs.launchStep();
		Host.Wait(3.1f);
		GameObject mine = Host.SceneRoots.First(g => g.activeSelf && g.GetComponent<MissleBehaviour>() != null);
		int mines = Active<MissleBehaviour>();
		Assert.True(mines > 1);
		gs.launchStep();
		Host.Wait(3.1f);
		Assert.Equal(mines, Active<MissleBehaviour>());   // its own fleet beside them does not set them off

		EnemySpaceship e = gs.getEnemy(0);
		e.transform.position = mine.transform.position + new Vector3(1f, 0f, 0f);
		int hp = e.getHP();
		gs.launchStep();
		Host.Wait(0.2f);
		Assert.False(mine.activeSelf);
		Assert.True(e.getHP() <= hp - MissleBehaviour.damages[(int)MissleType.MINES]);   // the fleet's guns fire too
		Assert.Empty(Host.Errors);
	}

	// a ship made without a prewarp effect or a selection frame, which the ship's code allows
	[Fact]
	public void ShipWithoutPrewarpEffectOrSelectionFrameJoinsTheBattle()
	{
		GameObject ship = Object.Instantiate(Templates.getInstance().GetShipPrefab((int)gs.getEnemy(0).planeTemplateId));
		ship.GetComponent<EnemySpaceship>().prewarpParticle = null;
		Object.DestroyImmediate(ship.GetComponentInChildren<SelectionUnit>().gameObject);
		Host.Frames(2);
		Assert.Equal(4, gs.enemyShips.Count);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ShipFlownIntoAnAsteroidIsDestroyed()
	{
		FriendlySpaceship f = gs.getFriendly(0);
		Vector3 asteroid = GameObject.Find("asteroid_0").transform.position;
		f.transform.position = asteroid + new Vector3(-4f, 0f, 0f);   // heading right, at the asteroid
		f.setTrajectory(asteroid);
		gs.launchStep();
		Host.Wait(3.1f);
		Assert.False(f.isAlive());
		Assert.DoesNotContain(f, gs.friendlyShips);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ShipInANebulaIsSeenOnlyWithinAThirdOfTheOpponentsVisionRadius()
	{
		EnemySpaceship e = gs.getEnemy(0);
		FriendlySpaceship f = gs.getFriendly(0);
		Object.Instantiate(Templates.getInstance().nebulaPrefab, e.transform.position, Quaternion.identity);
		Object.Instantiate(Templates.getInstance().nebulaPrefab, f.transform.position, Quaternion.identity);
		Host.Frames(2);   // a physics step: the nebulae's triggers
		Assert.True(e.HiddenByNebula && f.HiddenByNebula);

		e.CalcNearby();   // the fleets are some 30 apart: within sight, not within a third of it
		Assert.False(e.VisibleForGuns);
		Assert.DoesNotContain(gs.getTargets(true), t => t == e.SelfTransform);
		Assert.False(gs.seenByEnemies(f));
		Assert.True(gs.seenByEnemies(gs.getFriendly(2)));   // out of the nebulae

		EnemySpaceship e2 = gs.getEnemy(1);
		e2.transform.position = f.transform.position + new Vector3(Mathf.Sqrt(e2.VisionArea3Sqr) - 0.5f, 0f, 0f);
		Assert.True(gs.seenByEnemies(f));
		f.transform.position = e.transform.position + new Vector3(f.VisionRadius / 3f - 0.5f, 0f, 0f);
		e.CalcNearby();
		Assert.True(e.VisibleForGuns);
		Assert.Contains(gs.getTargets(true), t => t == e.SelfTransform);
	}
}
