/*
 * Drives a skirmish through Host and TestHost to check how achievements are reported. A kill by an
 * enemy's own rocket, a collision with an asteroid, a friendly kill and a campaign win each lead
 * to a popup, a saved counter or a menu line. Battle starts a rank-0 skirmish and waits out the
 * warp. KillByOwnRockets turns enemy rockets back on their launchers, and Restart carries
 * PlayerPrefs over a fresh host to stand for a new process. Every test calls TestHost.Fresh first;
 * the xUnit collection keeps these tests from running in parallel with the other "game" tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Achievements reported from a skirmish/campaign battle (scene "battle"): the reward popup, Grim Reaper, Constellation
// and the menu's achievements and leaderboard screens.
[Collection("game")]
public class AchievementTests
{
	// a skirmish at rank 0 as the lobby starts it, the enemies warped in
	static GameStorage Battle()
	{
		GameStorage gs = GameStorage.getInstance();
		// Three seconds of game time cover the enemies' warp-in, and the assert stops a test early
		// if the skirmish did not load three enemies.
		gs.loadSkirmish(true);
		Host.Wait(3);
		Assert.Equal(3, gs.enemyShips.Count);
		return gs;
	}

	// a new process on the same saved progress
	static void Restart()
	{
		Application.Quit();   // writes the prefs
		// The prefs file is read before TestHost.Fresh resets the host and written back after it,
		// so the new host starts on the same saved progress. Reload then makes PlayerPrefs read
		// the restored file.
		string save = File.ReadAllText(PlayerPrefs.FilePath);
		TestHost.Fresh();
		File.WriteAllText(PlayerPrefs.FilePath, save);
		PlayerPrefs.Reload();
	}

	static string Text(GameObject g) => g.GetComponent<Text>().text;

	static string Printed(Action a)
	{
		TextWriter old = Console.Out;
		StringWriter s = new StringWriter();
		Console.SetOut(s);
		try { a(); } finally { Console.SetOut(old); }
		return s.ToString();
	}

	// the first n enemies' rockets leave them during a turn, then come back into them in the same frame
	static void KillByOwnRockets(GameStorage gs, int n)
	{
		EnemySpaceship[] es = gs.enemyShips.Take(n).ToArray();
		foreach (EnemySpaceship e in es)
		{
			// Each enemy's HP is lowered first, so a hit by its own rocket is expected to kill it,
			// which the assert at the end checks.
			e.CHEAT_LOW_HP();
			MisslePoolManager.getInstance().LaunchRocket(MissleSide.ENEMY, e);
		}
		// The active missiles are collected before launchStep, just after the rockets are
		// launched. Each is moved onto its owner 0.3 seconds into the turn, after it has left, and
		// three frames let the collisions be handled.
		MissleBehaviour[] ms = Host.SceneRoots.Select(g => g.GetComponent<MissleBehaviour>()).Where(b => b != null && b.gameObject.activeSelf).ToArray();
		gs.launchStep();
		Host.Wait(0.3f);
		foreach (MissleBehaviour m in ms)
			m.transform.position = m.owner.transform.position;
		Host.Frames(3);
		Assert.DoesNotContain(es, e => e.isAlive());
	}

	[Fact]
	public void OwnRocketKillShowsTheRewardOnceEvenAfterARestart()
	{
		TestHost.Fresh();
		KillByOwnRockets(Battle(), 1);
		AchievementsRewardSystem ars = AchievementsRewardSystem.Instance;
		Assert.True(ars.achievePanel.activeInHierarchy);
		Assert.Equal("Bad Day", Text(ars.achieveName));
		Assert.Contains("+5<", Text(ars.achieveReward));
		// The popup stops game time until OK_Reward, which sets timeScale back to 1.
		Assert.Equal(0, Time.timeScale);
		ars.OK_Reward();
		Assert.False(ars.achievePanel.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(5, States.achieveStarsBoost);

		Restart();
		KillByOwnRockets(Battle(), 1);
		Assert.False(AchievementsRewardSystem.Instance.achievePanel.activeSelf);
		Assert.Equal(0, States.achieveStarsBoost);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RewardedAchievementQueuedBehindThePopupDoesNotHoldBackTheNext()
	{
		TestHost.Fresh();
		GameStorage gs = Battle();
		KillByOwnRockets(gs, 2);   // Bad Day twice: shown, then queued
		AchievementsRewardSystem.Instance.OK_Reward();
		// processReward goes false after OK even though a second Bad Day is queued, so the
		// asteroid's It Wasn't Me popup can show at once.
		Assert.False(States.processReward);
		Host.SendCollision(Host.SceneRoots.First(g => g.GetComponent<Asteroid>() != null), gs.getEnemy(0).gameObject);
		Assert.Equal("It Wasn't Me", Text(AchievementsRewardSystem.Instance.achieveName));
		Assert.True(AchievementsRewardSystem.Instance.achievePanel.activeSelf);
	}

	[Fact]
	public void KillByAPlayersShipRaisesGrimReaperInTheMenu()
	{
		TestHost.Fresh();
		GameStorage gs = Battle();
		GameObject bullet = new GameObject("bullet");
		bullet.AddComponent<BulletContainer>().owner = gs.getFriendly(0).gameObject;
		gs.getEnemy(0).Attacked(10000, bullet, KillType.BY_GUN);
		TestHost.Find<GameGuiBehaviour>().ExitCallback();
		Host.Frames(3);
		Assert.Equal("gui", Host.CurrentScene);
		Assert.Equal("Grim Reaper Kills: 1", Text(TestHost.Find<GrimReaperCounter>().text));
	}

	[Fact]
	public void MissionStarsPassingNinetyRewardConstellationBeforeTheBattleEnds()
	{
		TestHost.Fresh();
		// Starting at 88, a three-star mission win takes the count to 91, past ninety.
		CloudSavedGames.getInstance().SetInt("processConstellation", 88);
		GameStorage gs = Battle();
		States.battleMode = BattleMode.CAMPAIGN_MODE;
		States.currentCampaign = Templates.getInstance().campaignsList[0];
		States.selectedLevel = 0;
		foreach (EnemySpaceship e in gs.enemyShips.ToArray())
			e.Destroyed();
		Host.Frames(2);
		Assert.Equal(91, CloudSavedGames.getInstance().GetInt("processConstellation", 0));
		Assert.Equal("Constellation", Text(AchievementsRewardSystem.Instance.achieveName));
		Assert.Equal("battle", Host.CurrentScene);   // the result waits for OK
		Assert.Same(States.currentCampaign, States.nextCampToMove);
		AchievementsRewardSystem.Instance.OK_Reward();
		Host.Frames(2);
		Assert.Equal("gui", Host.CurrentScene);
		Assert.Equal(3, CloudSavedGames.getInstance().GetInt("mission1Stars", 0));
	}

	[Fact]
	public void LastEnemyByAnAsteroidIsOnTheAchievementsScreenAndItsStarsOnTheLeaderboard()
	{
		TestHost.Fresh();
		GameStorage gs = Battle();
		GameObject asteroid = Host.SceneRoots.First(g => g.GetComponent<Asteroid>() != null);
		while (gs.enemyShips.Count > 0)
			Host.SendCollision(asteroid, gs.getEnemy(0).gameObject);
		AchievementsRewardSystem.Instance.OK_Reward();
		Host.Frames(3);
		MainMenuController mmc = TestHost.Find<MainMenuController>();
		Assert.Equal("[achievements] ACHIEVEMENT_ID_WASNT_ME 100%", Printed(mmc.ShowAchieveMenu).Trim());
		Assert.Equal("[leaderboard] LEADERBOARD_ID_SKIRMISH_STARS 8", Printed(mmc.ShowLeaderboardMenu).Trim());
	}
}
