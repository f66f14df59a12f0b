/*
 * Shows and pays out the rewards of a finished expedition battle. Show turns battle statistics,
 * perks and repair cost into credit and experience totals, writes the result labels and pays the
 * totals into ExpeditionMode. It then offers a rewarded video and draws either the new-rank block
 * or the XP bar. A watched video calls ADSVideoShowed, which runs Show again with doubling flags,
 * and exp_reached_count and cr_reached_count make each repeat pay only the second half of a
 * doubled reward. ResultsNextCallback fades out and loads the gui scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ExpeditionWinLose : MonoBehaviour
{
	#region ExpWinResults

	public GameObject Panel;
	public GameObject BattleResultsBlock;
	public GameObject NewRankBlock;
	public Text StageText;
	public Text ExpDestroyed, CrDestroyed, ExpSmallerBonus, CrShipRepair,
		ExpBattleBonus, CrBattleBonus, ExpTotal, CrTotal;
	public Scrollbar XpBar, XpEarnedBar;
	public Text XpBarText, AdsText;
	public GameObject ShipsUnlockedObj;
	public Text NewRankName, ShipsUnlockedLabel;
	public Image NewRankImg;
	public GameObject FpLimit;
	public GameObject ExpLabel, ExpBar, AdsContainer;

	private string ships_unlocked = string.Empty;
	private int creditsDestroyed, creditsRepair, creditsBattleConditionBonus,
		expEarned, expSmallerFleetBonus, expBattleConditionBonus;
	private int prevExp;

	private int totalExp, totalCredits;
	#endregion

	/// <summary>
	/// These count how many times Show has paid each reward: the first call pays, and a later call
	/// pays only for the resource being doubled.
	/// </summary>
	private int exp_reached_count = 0;
	private int cr_reached_count = 0;

	public static ExpeditionWinLose Instance
	{
		get { return instance; }
	}

	private void Start()
	{
		// Instance stays null until this Start has run.
		instance = this;
	}

	private bool HavePerk(ExpeditionStorage.PerksIDs id)
	{
		if (ExpeditionMode.ExpeditionStaticData.CurrentSetup.PerksCount == 0)
			return false;
		foreach (ExpeditionStorage.PerksIDs perk in ExpeditionMode.ExpeditionStaticData.CurrentSetup.Perks)
		{
			if (perk == id)
				return true;
		}
		return false;
	}

	public void Show(bool doubleExp = false, bool doubleCredits = false)
	{
		//Log killed shipIDs from battle
		GameStorage.getInstance().Exp_WriteDestroyedShips();

		//show window
		Panel.SetActive(true);
		States.inPauseMenu = true;
		// Callbacks are cleared before ADSVideoShowed is attached, so calling Show again keeps a
		// single reward handler.
		IronSourceEvents.ClearCallbacks();
		IronSourceEvents.onRewardedVideoAdRewardedEvent += ADSVideoShowed;
		// Battle rewards are halved with integer division, so 7 credits earned becomes 3.
		creditsDestroyed = ExpeditionBattleStatistics.CreditsEarnedDestroy / 2;
		expEarned = ExpeditionBattleStatistics.ExpEarned / 2;
		creditsRepair = GameStorage.getInstance().CalculateExpeditionRepair();
		// The credit bonus needs both a positive net and the CREDITS_BOOST perk, and it is rounded
		// up: a net of 201 with a coefficient of 0.1 would give ceil(20.1) = 21.
		creditsBattleConditionBonus = creditsDestroyed - creditsRepair > 0
			? HavePerk(ExpeditionStorage.PerksIDs.CREDITS_BOOST)
				? Mathf.CeilToInt((creditsDestroyed - creditsRepair) *
				                  ExpeditionStorage.ExpeditionPerksSettings.CREDITS_BOOST_COEFF)
				: 0
			: 0;

		expBattleConditionBonus = HavePerk(ExpeditionStorage.PerksIDs.EXP_BOOST)
			? Mathf.CeilToInt(expEarned * ExpeditionStorage.ExpeditionPerksSettings.EXP_BOOST_COEFF)
			: 0;

		ExpLabel.SetActive(!ExpeditionMode.ExpeditionStaticData.CurrentSetup.IsGrind);
		ExpBar.SetActive(!ExpeditionMode.ExpeditionStaticData.CurrentSetup.IsGrind);

		prevExp = ExpeditionMode.Instance.CurrentXP;

		if (ExpeditionMode.ExpeditionStaticData.CurrentSetup.IsGrind)
			ExpDestroyed.text = string.Empty;
		else
			ExpDestroyed.text = "Enemy ships destroyed: " + expEarned.ToString();
		CrDestroyed.text = "Enemy ships destroyed: " + creditsDestroyed.ToString();
		CrShipRepair.text = "Damaged ships repair cost: -" + creditsRepair.ToString();
		CrBattleBonus.text = "Battle condition bonus: " + creditsBattleConditionBonus.ToString();
		// The labels show the doubled total, while the payment below adds only one more single
		// total on the repeat call; the two payments together make up the double.
		if (doubleCredits)
			CrTotal.text = "Total x2: <color=lightblue>" +
			               ((creditsDestroyed - creditsRepair + creditsBattleConditionBonus) * 2).ToString() +
			               "</color>";
		else
			CrTotal.text = "Total: <color=lightblue>" +
			               (creditsDestroyed - creditsRepair + creditsBattleConditionBonus).ToString() + "</color>";
		ExpSmallerBonus.text = string.Empty;
		if (ExpeditionMode.ExpeditionStaticData.CurrentSetup.IsGrind)
			ExpBattleBonus.text = string.Empty;
		else
			ExpBattleBonus.text = "Battle condition bonus: " + expBattleConditionBonus.ToString();
		if (ExpeditionMode.ExpeditionStaticData.CurrentSetup.IsGrind)
			ExpTotal.text = string.Empty;
		else if (doubleExp)
			ExpTotal.text = "Total x2: <color=lightblue>" +
			                ((expEarned + expBattleConditionBonus + expSmallerFleetBonus) * 2).ToString() + "</color>";
		else
			ExpTotal.text = "Total: <color=lightblue>" +
			                (expEarned + expBattleConditionBonus + expSmallerFleetBonus).ToString() + "</color>";

		totalExp = expEarned + expBattleConditionBonus + expSmallerFleetBonus;
		totalCredits = creditsDestroyed - creditsRepair + creditsBattleConditionBonus;


		// A net of zero or less is charged once, negated, so -40 spends 40 credits. A positive net
		// is paid on the first call, and on the second only when doubleCredits is set: Show() pays
		// 150, the ad's Show(false, true) pays another 150, and any later call pays nothing.
		if (totalCredits <= 0) //spend credits if costRepairs > credits earned, once
		{
			if (cr_reached_count++ == 0)
				ExpeditionMode.Instance.SpendCredits(-totalCredits);
		}
		else if (cr_reached_count == 0
		         || (cr_reached_count == 1 && doubleCredits))
		{
			ExpeditionMode.Instance.EarnCredits(totalCredits);
			cr_reached_count++;
		}

		// The block below picks the video offer and stores it in States.Exp_ADSAction for
		// ADSVideoShowed. In normal mode with positive totals, an EXP offer comes first, then a
		// CREDITS offer after Show(true), then no offer after Show(true, true); if there is no
		// experience, credits alone are offered. Grind mode only ever offers doubled credits.
		Debug.Log("Video Available: " + IronSource.Agent.isRewardedVideoAvailable() + " doubleCredits: " +
		          doubleCredits + " doubleExp: " + doubleExp + " isGrind?: " +
		          ExpeditionMode.ExpeditionStaticData.CurrentSetup.IsGrind);

		//ads section
		if (IronSource.Agent.isRewardedVideoAvailable())
		{
			if (ExpeditionMode.ExpeditionStaticData.CurrentSetup.IsGrind)
			{
				if (doubleCredits == false && totalCredits > 0)
				{
					Debug.Log("Grind branch1");

					AdsText.text = "Watch AD to earn X2 Credits!";
					AdsContainer.SetActive(true);
					States.Exp_ADSAction = ExpeditionAdsAction.CREDITS_WITHOUT_EXP;
				}
				else
				{
					Debug.Log("Grind branch2");

					AdsContainer.SetActive(false);
					States.Exp_ADSAction = ExpeditionAdsAction.NONE;
				}
			}
			else
			{
				if (doubleExp == false && doubleCredits == false && totalExp > 0)
				{
					Debug.Log("Main branch1");

					AdsText.text = "Watch AD to earn X2 Exp!";
					AdsContainer.SetActive(true);
					States.Exp_ADSAction = ExpeditionAdsAction.EXP;
				}
				else if (doubleExp == false && doubleCredits == false && totalCredits > 0 && totalExp <= 0)
				{
					Debug.Log("Main branch2");

					AdsText.text = "Watch AD to earn X2 Credits!";
					AdsContainer.SetActive(true);
					States.Exp_ADSAction = ExpeditionAdsAction.CREDITS_WITHOUT_EXP;
				}
				else if (doubleExp == true && doubleCredits == false && totalCredits > 0)
				{
					Debug.Log("Main branch3");

					AdsText.text = "Watch AD to earn X2 Credits!";
					AdsContainer.SetActive(true);
					States.Exp_ADSAction = ExpeditionAdsAction.CREDITS;
				}
				else
				{
					Debug.Log("Main branch4");

					AdsContainer.SetActive(false);
					States.Exp_ADSAction = ExpeditionAdsAction.NONE;
				}
			}
		}
		else
		{
			Debug.Log("no ads branch");
			AdsContainer.SetActive(false);
			States.Exp_ADSAction = ExpeditionAdsAction.NONE;
		}

		// xp is the single total on the first call and again on the doubleExp repeat, otherwise 0.
		// EarnEXP is still called with 0, and its result picks which block is drawn.
		int xp = 0;
		if (exp_reached_count == 0 || (exp_reached_count == 1 && doubleExp))
			xp = expEarned + expBattleConditionBonus + expSmallerFleetBonus;
		if (!ExpeditionMode.ExpeditionStaticData.CurrentSetup.IsGrind)
		{
			// A true result shows the new-rank block, and the earned bar shows progress toward the
			// next rank, so 30 XP of a 120 XP next rank fills it to 0.25.
			if (ExpeditionMode.Instance.EarnEXP(xp)) //next exp = NEW RANK
			{
				exp_reached_count++;

				NewRankName.text = "New rank:\n<color=lightblue>" + ExpeditionMode.Instance.CurrentRank.Name +
				                   "</color>";
				NewRankImg.overrideSprite = ExpeditionMode.Instance.CurrentRank.Img;

				ships_unlocked = ExpeditionStorage.GetUnlockedShipsString(ExpeditionMode.Instance.CurrentRank.ID);
				ShipsUnlockedObj.SetActive(ships_unlocked.Length > 0);
				ShipsUnlockedLabel.text = "Ship class: <color=lightblue>" + ships_unlocked + "</color>";

				FpLimit.SetActive(
					ExpeditionStorage.IsFPIncreased(ExpeditionMode.Instance.CurrentRank.ID)
				);

				NewRankBlock.SetActive(true);
				BattleResultsBlock.SetActive(false);

				XpBar.size = 0f;
				XpEarnedBar.size = ExpeditionMode.Instance.CurrentXP / (float) ExpeditionMode.Instance.NextRank.XP;
				XpBarText.text = ExpeditionMode.Instance.CurrentXP.ToString() + " / " +
				                 ExpeditionMode.Instance.NextRank.XP.ToString();
			}
			else
			{
				exp_reached_count++;

				BattleResultsBlock.SetActive(true);
				NewRankBlock.SetActive(false);
				// At the last rank the bar is full, no target is shown and NextRank is not read.
				// Otherwise prevExp, taken before EarnEXP, sets the old fill and CurrentXP the new
				// one, so 40 and 70 of 200 give 0.2 and 0.35.
				if (ExpeditionStorage.IsLastRank(ExpeditionMode.Instance.CurrentRankID))
				{
					XpBar.size = 1;
					XpEarnedBar.size = 0;
					XpBarText.text = ExpeditionMode.Instance.CurrentXP.ToString();
				}
				else
				{
					XpBar.size = prevExp / (float) ExpeditionMode.Instance.NextRank.XP;
					XpEarnedBar.size = ExpeditionMode.Instance.CurrentXP / (float) ExpeditionMode.Instance.NextRank.XP;
					XpBarText.text = ExpeditionMode.Instance.CurrentXP.ToString() + " / " +
					                 ExpeditionMode.Instance.NextRank.XP.ToString();
				}
			}
		}
		else //grinding is on
		{
			// In grind mode EarnEXP is not called and the rank block stays hidden; the bar is
			// drawn the same way as above.
			BattleResultsBlock.SetActive(true);
			NewRankBlock.SetActive(false);
			if (ExpeditionStorage.IsLastRank(ExpeditionMode.Instance.CurrentRankID))
			{
				XpBar.size = 1;
				XpEarnedBar.size = 0;
				XpBarText.text = ExpeditionMode.Instance.CurrentXP.ToString();
			}
			else
			{
				XpBar.size = prevExp / (float) ExpeditionMode.Instance.NextRank.XP;
				XpEarnedBar.size = ExpeditionMode.Instance.CurrentXP / (float) ExpeditionMode.Instance.NextRank.XP;
				XpBarText.text = ExpeditionMode.Instance.CurrentXP.ToString() + " / " +
				                 ExpeditionMode.Instance.NextRank.XP.ToString();
			}
		}

		// The stage status is set only on the first showing, so the ad repeats neither regenerate
		// the grind battle nor clear the stage again. A positive winloseResult counts as cleared,
		// and the static StageCleared flag keeps ExpeditionMode.StageCleared from being called
		// while the flag is set.
		if (!doubleExp && !doubleCredits)
		{
			if (States.winloseResult > 0)
			{
				if (ExpeditionMode.ExpeditionStaticData.CurrentSetup.IsGrind)
				{
					StageText.text = "Stage #" + ExpeditionMode.Instance.CurrentStageNum + " Grind battle";
					ExpeditionMode.Instance.CurrentStage.RegenerateGrindBattle();
				}
				else
				{
					StageText.text = "Stage #" + ExpeditionMode.Instance.CurrentStageNum + " <color=lightblue>Cleared</color>";
					if (!ExpeditionMode.ExpeditionStaticData.StageCleared)
					{
						ExpeditionMode.Instance.StageCleared();
						ExpeditionMode.ExpeditionStaticData.StageCleared = true;
					}
				}
			}
			else if (ExpeditionMode.ExpeditionStaticData.CurrentSetup.IsGrind)
			{
				StageText.text = "Stage #" + ExpeditionMode.Instance.CurrentStageNum + " Grind battle";
				ExpeditionMode.Instance.CurrentStage.RegenerateGrindBattle();
			}
			else
			{
				StageText.text = "Stage #" + ExpeditionMode.Instance.CurrentStageNum + " <color=brown>Failed</color>";
			}
		}
	}

	public void ShowVideo()
	{
		IronSource.Agent.showRewardedVideo();
	}

	private void ADSVideoShowed(IronSourcePlacement plac)
	{
		// Maps the stored offer to flags, and NONE does nothing. CREDITS keeps doubleExp set so
		// the experience total stays labelled x2.
		if (States.Exp_ADSAction == ExpeditionAdsAction.EXP)
			Show(true);
		else if (States.Exp_ADSAction == ExpeditionAdsAction.CREDITS)
			Show(true, true);
		else if (States.Exp_ADSAction == ExpeditionAdsAction.CREDITS_WITHOUT_EXP)
			Show(false, true);
	}

	private void OnDestroy()
	{
	}

	private bool nexted = false;

	public void ResultsNextCallback()
	{
		// nexted lets only the first press start the fade; the gui scene loads after
		// Fader.FADE_TIME, once BackToExpedition has already been set.
		if (!nexted)
		{
			States.BackToExpedition = true;
			Fader.Instance.Show(() =>
			{
				SceneManager.LoadScene("gui", LoadSceneMode.Single);
			});
			nexted = true;
		}
	}

	public void RankNextCallback()
	{
		// Dismisses the new-rank block to reveal the battle results.
		NewRankBlock.SetActive(false);
		BattleResultsBlock.SetActive(true);
	}

	static ExpeditionWinLose instance = null;
}
