/*
 * Static fields shared by the menu, battle, GUI and tutorial scripts. Any script that touches them
 * reads and writes one shared copy. Nothing in this class resets them, so a value lasts across
 * scenes until some script assigns it again. The initializers give the state at start-up.
 */
using UnityEngine;
using System.Collections.Generic;

// Shared static state of the game: menu navigation, the running battle, GUI locks and the tutorial.
public static class States
{
	// menu
	public static bool mainMenuGuiEnabled = true;
	/// <summary>
	/// One float per scroll view, eight in all, each starting at 0. An index of 8 or more throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static float[] scrollValues = new float[8];
	public static bool skirmishDogfight = false;
	public static int selectedLevel = -1;
	public static Templates.CampaignInfo currentCampaign;
	public static Templates.CampaignInfo nextCampToMove;
	public static bool returnToSkirmish = false;
	public static int skirmCurRankId = 0;
	public static int dogfightSkirmCurRankId = 0;
	public static bool BackToExpedition = false;

	// battle
	public static bool WorldRunning = false;
	public static bool prewarpInWork = false;
	public static BattleMode battleMode = BattleMode.CAMPAIGN_MODE;
	public static float currentZoom = 10f;
	/// <summary>
	/// Points along +y, the opposite of TagsStorage.oneVec (0, -1), which is the heading-0 axis of
	/// a ship.
	/// </summary>
	public static Vector2 oneVec1 = new Vector2(0, 1);
	public static InfoPopupController infoPopupController;
	public static List<EnemySpaceship> shieldedUnits = new List<EnemySpaceship>();
	public static List<GameObject> arrowsToZoom = new List<GameObject>();
	public static InterferenceWave interWave;
	/// <summary>
	/// Width and height of the view in world units: 17.8 by 10, an aspect of 1.78.
	/// </summary>
	public static float currentViewportW = 17.8f;
	public static float currentViewportH = 10f;
	public static FriendlySpaceship nextToFocus;
	public static bool AvailableZalpButton = false;
	public static GameObject currentSelected;
	public static GameObjectTag currentSelectedTag = GameObjectTag.NONE;
	public static FriendlySpaceship currentDragIcon;
	public static int cameraHorizontalMove = 0;
	public static int cameraVerticalMove = 0;
	public static int skirmishTodayPlayed = 0;
	public static int winloseResult = 0;
	public static ExpeditionAdsAction Exp_ADSAction = ExpeditionAdsAction.NONE;

	// locks
	public static bool inPauseMenu = false;
	public static bool gamePhaseGuiEnabled = true;
	public static bool tutorialDrag = false;
	public static int tutorialStep = 0;
	public static bool inTutorial = false;
	public static int retries = 0;
	public static AudioSurvivour audioSurvivour;   // the music player, set by its Awake

	// achievements
	public static bool processReward = false;
	public static int achieveStarsBoost = 0;
}
