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
		e.Attacked(15, Bullet(f), KillType.BY_GUN);
		Assert.Equal(e.getPlaneTemplate().hp - 15, e.getHP());

		int hp = f.getHP();
		gs.launchStep();
		Host.Wait(3.1f);
		Assert.True(f.getHP() < hp);
		Assert.Null(f.getDefect());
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
}
