using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class ProjectileTests
{
	EnemySpaceship enemy;
	FriendlySpaceship friendly;

	// An enemy frigate at the origin and a friendly frigate 6 units below it; both noses point down (0,-1)
	public ProjectileTests()
	{
		TestHost.Fresh();
		Templates.getInstance();
		// of the battle scene, what the ships look up: the camera and the info popup that a dying ship hides
		new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
		GameObject hud = new GameObject("info_popup_controller");
		hud.SetActive(false);
		States.infoPopupController = hud.AddComponent<InfoPopupController>();
		States.infoPopupController.infoPopup = new GameObject("info_popup");
		enemy = Object.Instantiate(Templates.getInstance().GetShipPrefab(6), Vector3.zero, Quaternion.identity).GetComponent<EnemySpaceship>();
		enemy.enablePrewarp = false;
		friendly = Object.Instantiate(Templates.getInstance().GetShipPrefab(1), new Vector3(0, -6, 0), Quaternion.identity).GetComponent<FriendlySpaceship>();
		Host.Frames(2);
		// the turn loop stays off: only bullets and missiles act while WorldRunning is set here
		GameStorage.getInstance().enabled = false;
		Assert.Empty(Host.Errors);
	}

	static int Active<T>() where T : Component
	{
		return Host.SceneRoots.Count(g => g.activeSelf && g.GetComponent<T>() != null);
	}

	// Missiles and bullets fly only while a turn runs
	static void Run(float seconds)
	{
		States.WorldRunning = true;
		Host.Wait(seconds);
		States.WorldRunning = false;
	}

	[Fact]
	public void BulletFliesToItsRangeAndHitsTheEnemyCreditingTheShooter()
	{
		Templates.GunTemplate gun = Templates.getInstance().getGunTemplate(0);
		int hp = enemy.getHP();
		BulletPoolManager pool = BulletPoolManager.getInstance();
		pool.shotBullet(BulletSide.FRIENDLY, friendly.gameObject, new Vector2(0, -6), new Vector3(0, -100, 0), 3, 5, 30, gun.gunType, 9, 0, gun, false);
		pool.shotBullet(BulletSide.FRIENDLY, friendly.gameObject, new Vector2(0, -6), enemy.transform.position, 3, 5, 30, gun.gunType, 9, 0, gun, false);
		Host.Wait(1);
		Assert.Equal(2, Active<BulletContainer>());   // still while no turn runs
		Run(0.5f);
		Assert.Equal(0, Active<BulletContainer>());
		Assert.InRange(hp - enemy.getHP(), 3, 5);

		enemy.CHEAT_LOW_HP();
		pool.shotBullet(BulletSide.FRIENDLY, friendly.gameObject, new Vector2(0, -6), enemy.transform.position, 3, 5, 30, gun.gunType, 9, 0, gun, true);
		Run(0.5f);
		Assert.False(enemy.isAlive());
		Assert.Equal(1, CloudSavedGames.getInstance().GetInt("processGrimReaper", 0));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RocketTurnsToTheEnemyAndHitsIt()
	{
		int hp = enemy.getHP();
		// launched nose-down, away from the enemy above
		MisslePoolManager.getInstance().LaunchRocket(MissleSide.FRIENDLY, friendly);
		Run(4);
		Assert.Equal(hp - MissleBehaviour.damages[(int)MissleType.ROCKET], enemy.getHP());
		Assert.Equal(0, Active<MissleBehaviour>());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MineWaitsForAnEnemyToComeNear()
	{
		int hp = enemy.getHP();
		MisslePoolManager.getInstance().LaunchMine(MissleSide.FRIENDLY, friendly, 1);
		Run(1);   // its own ship beside it does not set it off
		Assert.Equal(1, Active<MissleBehaviour>());
		GameObject mine = Host.SceneRoots.First(g => g.activeSelf && g.GetComponent<MissleBehaviour>() != null);
		enemy.transform.position = mine.transform.position + new Vector3(1, 0, 0);
		Run(0.1f);
		Assert.Equal(hp - MissleBehaviour.damages[(int)MissleType.MINES], enemy.getHP());
		Assert.False(mine.activeSelf);
	}

	[Fact]
	public void GasCloudBurnsShipsInsideUntilTheyLeave()
	{
		// the cloud stays behind the friendly, at (0,-3): the enemy at the origin is in it
		MisslePoolManager.getInstance().LaunchGas(MissleSide.FRIENDLY, friendly);
		Run(0.5f);
		int hp = enemy.getHP();
		enemy.STEP();
		Assert.True(enemy.getHP() < hp);
		enemy.transform.position = new Vector3(0, 20, 0);
		Run(0.5f);
		hp = enemy.getHP();
		enemy.STEP();
		Assert.Equal(hp, enemy.getHP());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EcmBlowsUpHostileMissilesNearTheShip()
	{
		MisslePoolManager missles = MisslePoolManager.getInstance();
		missles.LaunchRocket(MissleSide.FRIENDLY, friendly);
		missles.LaunchRocket(MissleSide.ENEMY, enemy);
		Assert.NotNull(missles.getNearbyFriendlyRocketOrThorpede(enemy.gameObject, 30));
		Assert.Null(missles.getNearbyFriendlyRocketOrThorpede(enemy.gameObject, 3));
		missles.ECM_DestroyAllNearbyMissles(enemy.gameObject);
		Assert.Null(missles.getNearbyFriendlyRocketOrThorpede(enemy.gameObject, 30));
		Assert.Equal(1, Active<MissleBehaviour>());   // its own rocket flies on
	}
}
